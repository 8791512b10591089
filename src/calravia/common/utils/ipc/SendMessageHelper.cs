/*
 * Creates native windows identified by a caption so they can be found by title, and imports user32
 * FindWindow for that lookup.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace calravia.common.utils.ipc
{
    public class SendMessageHelper
    {
        #region Windows Functions

        /// <summary>
        /// Returns the window handle as an int, or zero when no top-level window matches the class
        /// name and title.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern int FindWindow(string _ClassName, string _WindowName);

        #endregion Windows Functions

        public static CommunicationSubClass CreateWindowTitle(string title)
        {
            //create the CommunicationSubClass  
            CommunicationSubClass com = new CommunicationSubClass();
            CreateParams CP = new CreateParams();
            CP.Caption = title;
            com.CreateHandle(CP);
            return com;
        }
    }
}
