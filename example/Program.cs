// A short example of EvdaFen in use, the way an application would use it: two users log in, meet
// in a topic room, chat, and one shares a camera. It runs against the libEvdaFen stand-in
// (stubs/libEvdaFen), which answers every request at once, so each step's events are printed
// before the next step starts.
using System;
using System.Collections.Generic;
using EvdaFen;

/// <summary>
/// Receives every callback for one user and prints each event with that user's name in front. Main
/// reads the room field after the create or invite calls, so those callbacks must have run by then.
/// </summary>
class Listener : User.ILogin, User.ICreateRoomFromId, User.IRegisterRoomEventListener, Room.IInvite,
    Room.IEnter, Room.IRegisterParticipantEventListener, Room.IRegisterMessageEventListener, Room.IGetRoomProperties
{
    readonly string who;
    /// <summary>
    /// Set only by OnRoomCreated and OnRoomCreatedByInvite. It stays null until one of them runs,
    /// and a later callback of either kind replaces the earlier room.
    /// </summary>
    public Room room;

    public Listener(string who) { this.who = who; }

    void Say(string what) => Console.WriteLine($"{who}: {what}");

    public void OnLoginComplete(User.UserLoginResult result, bool secure, User.TenantCapabilities capabilities) => Say($"login complete: {result}");
    public void OnLoggedOut(User.UserLogoutReason reason) => Say($"logged out: {reason}");
    public void OnConnectionStatusChanged(User.UserConnectionStatusChangedReason reason) => Say($"connection status: {reason}");
    public void OnTokenReceived(string token, User.UserTokenType tokenType) => Say($"token received: {tokenType}");
    public void OnWebProxyCredentialsRequest(string webProxyAddress) => Say($"web proxy credentials asked for {webProxyAddress}");

    public void OnRoomCreated(Room room, User.UserRoomCreateResult result, string createToken)
    {
        this.room = room;
        // The null-conditional call prints an empty id instead of throwing when the room is null.
        // The null room is still stored in the field first.
        Say($"room created: {result}, id {room?.GetId()}, token {createToken}");
    }

    public void OnRoomCreatedByInvite(Room room, Contact inviter, string message)
    {
        this.room = room;
        Say($"invited to room {room.GetId()}: \"{message}\"");
    }

    public void OnRoomInviteCancelled(RoomInfo roomInfo, string message) => Say($"invite cancelled: \"{message}\"");
    public void OnInviteResult(string inviteeId, Room.RoomInviteResult result) => Say($"invite of {inviteeId}: {result}");
    public void OnEntered(Room.RoomEnterResult result) => Say($"entered: {result}");
    public void OnExited(Room.RoomExitReason reason) => Say($"exited: {reason}");
    public void OnParticipantJoined(Participant participant) => Say("a participant joined");
    public void OnParticipantLeft(Participant participant) => Say("a participant left");
    public void OnDynamicParticipantChanged(List<Participant> selectedParticipants) => Say($"{selectedParticipants.Count} participants selected");
    public void OnLoudestParticipantChanged(Participant participant, bool isAudioOnly, bool isStatic) => Say("loudest participant changed");
    public void OnMessageReceived(Participant participant, ChatMessage chatMessage) => Say("chat message received");
    public void OnMessageAcknowledged(ChatMessage chatMessage) => Say("chat message acknowledged");
    public void OnMessageRead(Participant participant, long messageId) => Say($"message {messageId} read");
    public void OnMessageTypingIndication(Participant participant, ChatMessage.ChatMessageTypingIndication typingIndication) => Say($"typing: {typingIndication}");

    public void OnGetRoomPropertiesResult(Room.RoomGetPropertiesResult result, Room.RoomProperties roomProperties) =>
        Say($"room properties: {result}, name \"{roomProperties.name}\", owners {string.Join(", ", roomProperties.owners)}");
}

static class Program
{
    static void Main()
    {
        var alice = new Listener("alice");
        var bob = new Listener("bob");
        // Each User gets its own Endpoint, built as a native copy made from IntPtr.Zero. The
        // Endpoint owns that copy.
        var aliceUser = new User(new Endpoint(IntPtr.Zero));
        var bobUser = new User(new Endpoint(IntPtr.Zero));

        aliceUser.Login("alice", "alice-password", "localhost", 443, "https", alice);
        bobUser.Login("bob", "bob-password", "localhost", 443, "https", bob);
        bobUser.RegisterRoomEventListener(bob);

        aliceUser.CreateTopicRoom("Weekly sync", "Plans for the week", "create-1", alice);
        // alice.room is read right after CreateTopicRoom. This relies on OnRoomCreated having
        // already run; if it has not, alice.room is null and this line throws.
        alice.room.RegisterParticipantEventListener(alice);
        alice.room.RegisterMessageEventListener(alice);
        alice.room.Invite("bob", "Join the weekly sync", alice);

        alice.room.Enter("", alice);
        // Bob registers only for message events, so only Alice's listener prints participant joins
        // and leaves.
        bob.room.RegisterMessageEventListener(bob);
        bob.room.Enter("", bob);

        bob.room.SendMessage("Hello, Alice");
        alice.room.SendMessage("Hello, Bob");

        var camera = new LocalCamera(IntPtr.Zero);
        alice.room.AddLocalCamera(camera, true);
        var cameras = new List<LocalCamera>();
        // The list is created empty beforehand and passed by ref for the room to fill with the
        // selected cameras.
        alice.room.GetSelectedLocalCameras(ref cameras);
        // Each camera prints as "name (id)", separated by commas.
        Console.WriteLine($"alice: selected cameras: {string.Join(", ", cameras.ConvertAll(c => $"{c.GetName()} ({c.GetId()})"))}");

        alice.room.GetRoomProperties(alice);

        // Both users leave their rooms before either logs out, reversing the login-then-enter
        // order used above.
        bob.room.Leave();
        alice.room.Leave();
        bobUser.Logout();
        aliceUser.Logout();
    }
}
