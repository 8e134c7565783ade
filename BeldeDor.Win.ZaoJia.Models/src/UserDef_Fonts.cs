/*
 * Groups two UserDef_FontStyle references behind plain get/set properties; both stay null until
 * assigned, since the empty constructor sets nothing.
 */
namespace BeldeDor.Win.ZaoJia.Models
{
    public class UserDef_Fonts
    {
        private UserDef_FontStyle _YssFont;
        private UserDef_FontStyle _JssFont;
        public UserDef_Fonts()
        {
        }

        public UserDef_FontStyle YssFont
        {
            get { return this._YssFont; }
            set { this._YssFont = value; }
        }

        public UserDef_FontStyle JssFont
        {
            get { return this._JssFont; }
            set { this._JssFont = value; }
        }

    }
}
