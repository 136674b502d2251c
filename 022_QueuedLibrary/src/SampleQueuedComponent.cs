/*
 * A COM+ queued interface lets callers send an integer asynchronously, and the serviced component
 * later shows it in a message box.
 */
using System.EnterpriseServices;
using System.Windows.Forms;

namespace QueuedLibrary
{
	[InterfaceQueuing]
	public interface IQueuedComponent
	{
		/// <summary>
		/// Returns void with only an input parameter, because a queued call gives nothing back to
		/// its caller.
		/// </summary>
		void ProcessData(int numData);
	}

	public class SampleQueuedComponent:ServicedComponent,IQueuedComponent
	{
		public void ProcessData(int numData)
		{
			MessageBox.Show("Data received from queue " + numData.ToString(),"Data Received");
		}
	}
}
