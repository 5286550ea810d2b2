/*
 * Guild-creation request with a fixed 20-char name buffer and six byte fields for mark, pattern
 * and outline, each with a colour. OnAcquire fills the name with '\0' and zeroes every byte field.
 */
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_CREATE_REQ : IPoolable
    {
        public char[] strGuildName = new char[20];
        public byte byGuildMark;
        public byte byGuildMarkColor;
        public byte byGuildPattern;
        public byte byGuildPatternColor;
        public byte byGuildOutline;
        public byte byGuildOutlineColor;

        public void OnAcquire()
        {
            // The bound 20 matches the strGuildName size, so resizing the array means changing
            // this loop too.
            for (int i = 0; i < 20; i++)
            {
                this.strGuildName[i] = '\0';
            }

            this.byGuildMark		= 0;
            this.byGuildMarkColor	= 0;
            this.byGuildPattern		= 0;
            this.byGuildPatternColor= 0;
            this.byGuildOutline		= 0;
            this.byGuildOutlineColor= 0;
        }

        public void OnRelease()
        {
        }
    }
}
