/*
 * Mutable navigation request with a kind E and integer coordinates X and Y. The empty constructor
 * leaves E at its enum's zero value and both coordinates at 0 until a caller sets them.
 */
namespace Draverio.Common.UI.VirStacks
{
    public class MVirStackNavigate
    {
        private Enum_MVirStackNavigate e;
        private int x;
        private int y;

        public Enum_MVirStackNavigate E
        {
            get
            {
                return this.e;
            }
            set
            {
                this.e = value;
            }
        }

        public int X
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }

        public int Y
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }

        public MVirStackNavigate()
        {

        }
    }
}
