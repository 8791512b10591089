/*
 * A NativeWindow subclass with no added members or behavior.
 */
using System.Windows.Forms;

namespace calravia.common.utils.ipc
{
    public class CommunicationSubClass : NativeWindow
    {
        public CommunicationSubClass()
        {
        }
    }
}
