/*
 * Checks that a byte array turned into a raw pointer comes back, as the same array, exactly once;
 * asking again for that pointer throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using EvdaFen;
using Xunit;

public class ByteArrayHelperSingletonTests
{
    [Fact]
    public void PinnedArrayComesBackForItsPointerOnlyOnce()
    {
        byte[] data = { 1, 2, 3 };
        IntPtr pointer = ByteArrayHelperSingleton.ByteArrayToRawPointer(data);

        Assert.Same(data, ByteArrayHelperSingleton.RawPointerToByteArray(pointer));
        Assert.Throws<KeyNotFoundException>(() => ByteArrayHelperSingleton.RawPointerToByteArray(pointer));
    }
}
