/*
 * Writes one Cache frame with main code 10 and sub code 20 holding an int, a string and a long,
 * then reads the header and each field back.
 */
using Xunit;

public class CacheTests
{
    [Fact]
    public void AFrameWrittenIsReadBackWithItsHeaderAndFields()
    {
        Cache cache = new Cache(256);
        cache.BeginWrite(4 + 2 + 6 + 8, 10, 20);
        cache.WriteInt(123456);
        cache.WriteString("玩家", 6);
        cache.WriteLong(1L << 40);
        cache.EndWrite();

        int main, sub, length;
        cache.BeginRead(out main, out sub, out length);
        // The length read back is the 20 passed to BeginWrite.
        Assert.Equal(new[] { 10, 20, 20 }, new[] { main, sub, length });
        Assert.Equal(123456, cache.ReadInt());
        Assert.Equal("玩家", cache.ReadString());
        Assert.Equal(1L << 40, cache.ReadLong());
    }
}
