using Beldedor.Lock;
using Xunit;

namespace Libraries.Tests
{
    public class LockTests
    {
        [Fact]
        public void UsbKeyCheckFindsNoLockWhenNoKeyIsPresent()
        {
            // These checks only pass on a machine with no USB or network key attached.
            Assert.Empty(LockCheck.Check_QDDS());
            Assert.Empty(LockCheck.Check_JS());
            // -1 and an empty lock number mean no key was found.
            Assert.Equal(-1, LockCheck.Check_CLJG(out string lockNum, out string lockId));
            Assert.Equal(string.Empty, lockNum);
        }

        [Fact]
        public void NetworkKeyCheckFindsNoKey()
        {
            Assert.False(NetRockey.CheckWLS());
            Assert.False(NetRockey.g_IsOldWebDog || NetRockey.g_IsNew2021WebDog);
        }
    }
}
