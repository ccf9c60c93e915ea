/*
 * Checks the frame codec both ways: fixed field values must pack to an exact byte sequence and
 * parse back to the same fields. Trailing zeros after a frame are ignored, while a flipped byte or
 * a short buffer returns the matching error code.
 */
using DORDERIX_LedSDKLib;
using Xunit;

public class FrameTests
{
    static byte[] Frame()
    {
        DORDERIX_FrameData frame = new DORDERIX_FrameData();
        frame.dorderix_Addr = 3;
        frame.dorderix_cmd = DORDERIXCommand.DORDERIX_CMD_LIGHT_SETTING;
        // 70000 needs more than 16 bits, so this shows length packs into four bytes (0x70 0x11
        // 0x01 0x00), apart from size, which counts only this frame's data.
        frame.dorderix_length = 70000;
        frame.dorderix_index = 258;
        frame.dorderix_size = 3;
        frame.dorderix_DataBuffer = new byte[] { 0x10, 0x20, 0xF0 };
        return frame.DORDERIX_FrameParkageBuffer;
    }

    [Fact]
    public void PackedFrameHasTheLayoutAndParsesBack()
    {
        byte[] bytes = Frame();
        // Little-endian layout: head A5 5A, address, command, four-byte length, index 258 as 0x02
        // 0x01, four-byte size, data, check byte; 0xB3 matches the low byte of the sum from
        // address through data, 435 = 0x1B3.
        Assert.Equal(new byte[] { 0xA5, 0x5A, 3, 0x08, 0x70, 0x11, 0x01, 0, 0x02, 0x01, 3, 0, 0, 0, 0x10, 0x20, 0xF0, 0xB3 }, bytes);

        DORDERIX_FrameData parsed = new DORDERIX_FrameData();
        Assert.Equal(DORDERIX_ErrorCode.ALLOK, parsed.dorderix_FramePrase(bytes));
        Assert.Equal(3, parsed.dorderix_Addr);
        Assert.Equal(DORDERIXCommand.DORDERIX_CMD_LIGHT_SETTING, parsed.dorderix_cmd);
        Assert.Equal(70000u, parsed.dorderix_length);
        Assert.Equal(258, parsed.dorderix_index);
        Assert.Equal(3u, parsed.dorderix_size);
        Assert.Equal(new byte[] { 0x10, 0x20, 0xF0 }, parsed.dorderix_DataBuffer);
    }

    [Fact]
    public void FrameFollowedByZerosInALongerBufferParses()
    {
        // The parser goes by the size field, not the buffer length.
        byte[] buffer = new byte[256];
        Frame().CopyTo(buffer, 0);
        DORDERIX_FrameData parsed = new DORDERIX_FrameData();
        Assert.Equal(DORDERIX_ErrorCode.ALLOK, parsed.dorderix_FramePrase(buffer));
        Assert.Equal(new byte[] { 0x10, 0x20, 0xF0 }, parsed.dorderix_DataBuffer);
    }

    [Theory]
    [InlineData(17)] // check byte
    [InlineData(0)]  // head
    public void CorruptByteGivesCheckError(int at)
    {
        byte[] bytes = Frame();
        // A changed head byte also reports FrameCheckError.
        bytes[at] ^= 0x01;
        Assert.Equal(DORDERIX_ErrorCode.FrameCheckError, new DORDERIX_FrameData().dorderix_FramePrase(bytes));
    }

    [Theory]
    [InlineData(17)] // one byte short of its size field's length
    [InlineData(10)] // too short to hold the size field
    public void ShortBufferGivesLengthError(int length)
    {
        // The size field sits at offsets 10 to 13, so 10 bytes cannot hold it, and 17 is one short
        // of 14 + 3 + 1.
        byte[] bytes = new byte[length];
        System.Array.Copy(Frame(), bytes, length);
        Assert.Equal(DORDERIX_ErrorCode.FrameLengthError, new DORDERIX_FrameData().dorderix_FramePrase(bytes));
    }
}
