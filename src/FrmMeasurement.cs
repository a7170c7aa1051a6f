/*
 * Dialog taking one temperature, -55 to 125 in 0.1 steps, via nudTemperature.
 */
namespace Temperature.Application.Free2051
{
	using System.Windows.Forms;

	public partial class FrmMeasurement : Form
	{
		public FrmMeasurement()
		{
			InitializeComponent();
		}
	}
}
