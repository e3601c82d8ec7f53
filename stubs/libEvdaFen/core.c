/*
 * Stand-in for libEvdaFen (see standin.h): the generic record and list that every other file
 * of the stand-in builds on.
 */
#include "standin.h"

static char *dup_str(const char *s)
{
    return strdup(s ? s : "");
}

vec *vec_new(void)
{
    return calloc(1, sizeof(vec));
}

void vec_clear(vec *v)
{
    for (int i = 0; i < v->n; i++)
        if (v->strings)
            free(v->items[i]);
        else if (v->records)
            rec_free(v->items[i]);
    free(v->items);
    v->items = NULL;
    v->n = 0;
    v->strings = v->records = false;
}

void vec_free(vec *v)
{
    if (!v)
        return;
    vec_clear(v);
    free(v);
}

void vec_push(vec *v, void *item)
{
    v->items = realloc(v->items, sizeof(void *) * (v->n + 1));
    v->items[v->n++] = item;
}

void vec_push_str(vec *v, const char *s)
{
    v->strings = true;
    vec_push(v, dup_str(s));
}

bool vec_remove(vec *v, void *item)
{
    for (int i = 0; i < v->n; i++)
        if (v->items[i] == item) {
            memmove(v->items + i, v->items + i + 1, sizeof(void *) * (v->n - i - 1));
            v->n--;
            return true;
        }
    return false;
}

int vec_find_str(vec *v, const char *s)
{
    for (int i = 0; i < v->n; i++)
        if (strcmp(v->items[i], s) == 0)
            return i;
    return -1;
}

void vec_set_ptrs(vec *v, void **items, int n)
{
    vec_clear(v);
    for (int i = 0; i < n; i++)
        vec_push(v, items[i]);
}

void vec_set_strs(vec *v, char **items, int n)
{
    vec_clear(v);
    v->strings = true;
    for (int i = 0; i < n; i++)
        vec_push_str(v, items[i]);
}

void vec_set_ints(vec *v, int32_t *items, int n)
{
    vec_clear(v);
    for (int i = 0; i < n; i++)
        vec_push(v, (void *)(intptr_t)items[i]);
}

/* Keeps a copy of each record given; one that is already in the list stays as it is. */
void vec_set_recs(vec *v, rec **items, int n)
{
    vec own = {0};
    for (int i = 0; i < n; i++)
        vec_push(&own, vec_remove(v, items[i]) ? items[i] : rec_clone(items[i]));
    vec_clear(v);
    *v = own;
    v->records = true;
}

void vec_copy(vec *dst, vec *src)
{
    vec_clear(dst);
    dst->strings = src->strings;
    dst->records = src->records;
    for (int i = 0; i < src->n; i++)
        vec_push(dst, src->strings ? dup_str(src->items[i]) : src->records ? rec_clone(src->items[i]) : src->items[i]);
}

void **vec_table(vec *v, int32_t *size)
{
    *size = v ? v->n : 0;
    void **table = malloc(sizeof(void *) * (*size + 1));
    if (*size)
        memcpy(table, v->items, sizeof(void *) * *size);
    return table;
}

rec *rec_new(void)
{
    rec *r = calloc(1, sizeof(rec));
    r->base = r;
    return r;
}

void rec_free(rec *r)
{
    if (!r)
        return;
    while (r->slots) {
        slot *s = r->slots;
        r->slots = s->next;
        if (s->owned)
            rec_free(s->ptr);
        vec_clear(&s->list);
        free(s->str);
        free(s->name);
        free(s);
    }
    free(r);
}

rec *rec_handle(rec *base)
{
    rec *h = calloc(1, sizeof(rec));
    h->base = base;
    base->refs++;
    return h;
}

rec *rec_copy(rec *other)
{
    if (!other)
        return rec_handle(rec_new());
    rec *h = rec_handle(other->base);
    /* A copy belongs to the same user as the handle it copies. */
    rec_own(h, "user")->ptr = rec_own(other, "user")->ptr;
    return h;
}

void rec_release(rec *h)
{
    if (!h)
        return;
    rec *base = h->base;
    while (h->slots) {
        slot *s = h->slots;
        h->slots = s->next;
        free(s->name);
        free(s->str);
        vec_clear(&s->list);
        free(s);
    }
    free(h);
    if (--base->refs == 0)
        rec_free(base);
}

slot *rec_own(rec *r, const char *name)
{
    for (slot *s = r->slots; s; s = s->next)
        if (strcmp(s->name, name) == 0)
            return s;
    slot *s = calloc(1, sizeof(slot));
    s->name = strdup(name);
    s->next = r->slots;
    r->slots = s;
    return s;
}

slot *rec_slot(rec *r, const char *name)
{
    return rec_own(r->base, name);
}

int64_t rec_num(rec *r, const char *name)
{
    return rec_slot(r, name)->num;
}

void rec_set_num(rec *r, const char *name, int64_t v)
{
    rec_slot(r, name)->num = v;
}

const char *rec_str(rec *r, const char *name)
{
    slot *s = rec_slot(r, name);
    if (!s->str)
        s->str = dup_str(NULL);
    return s->str;
}

void rec_set_str(rec *r, const char *name, const char *v)
{
    slot *s = rec_slot(r, name);
    free(s->str);
    s->str = dup_str(v);
}

void *rec_ptr(rec *r, const char *name)
{
    return rec_slot(r, name)->ptr;
}

void rec_set_ptr(rec *r, const char *name, void *v)
{
    slot *s = rec_slot(r, name);
    if (s->ptr != v)
        s->owned = false;
    s->ptr = v;
}

rec *rec_sub(rec *r, const char *name)
{
    slot *s = rec_slot(r, name);
    if (!s->ptr) {
        s->ptr = rec_new();
        s->owned = true;
    }
    return s->ptr;
}

/* Copies v's fields into the record's own sub-record, which stays where it is. */
void rec_set_sub(rec *r, const char *name, rec *v)
{
    rec *sub = rec_sub(r, name);
    if (v && v != sub)
        rec_assign(sub, v);
}

vec *rec_vec(rec *r, const char *name)
{
    return &rec_slot(r, name)->list;
}

/* A deep copy of the fields: strings, numbers, lists and owned sub-records. */
rec *rec_clone(rec *r)
{
    rec *c = rec_new();
    rec_assign(c, r);
    return c;
}

/* Copies every field of src into dst, keeping dst's other fields. */
void rec_assign(rec *dst, rec *src)
{
    for (slot *s = src->base->slots; s; s = s->next) {
        slot *d = rec_slot(dst, s->name);
        d->num = s->num;
        if (s->str)
            rec_set_str(dst, s->name, s->str);
        if (s->owned) {
            rec *sub = rec_sub(dst, s->name);
            if (sub != s->ptr)
                rec_assign(sub, s->ptr);
        } else
            rec_set_ptr(dst, s->name, s->ptr);
        if (&d->list != &s->list)
            vec_copy(&d->list, &s->list);
    }
}
