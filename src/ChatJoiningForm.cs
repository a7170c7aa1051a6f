/*
 * Chat and nick dialog; callers read its public ChatTB and NickTB.
 */
namespace Temperature.Application.Free2051
{
	using System.Windows.Forms;

	public partial class ChatJoiningForm : Form
	{
		public ChatJoiningForm()
		{
			InitializeComponent();
		}
	}
}
