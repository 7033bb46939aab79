/*
 * Drives a ProgressBar by scaling a position into 0 to 100 and posting the bar update to the
 * parent control's thread with BeginInvoke. Init supplies the bar and parent, and InitRange or
 * Clear sets the range before Increase or ShowProgress is called.
 */
using System;
// WellDTS Importer
namespace Velroren.MONDTS
{
	/// <summary>
	/// Summary description for ProgressController.
	/// </summary>
	public class ProgressController
	{
		private System.Windows.Forms.ProgressBar m_prgBar = null;
		private System.Windows.Forms.Control m_parent = null;
		private double  m_min;
		private double  m_max;
		private double  m_pos;
		private int		m_nPos;
		private double	m_factor;
		private delegate void DelegateUpdateBar();
		private System.Delegate m_updateBar = null;

		public ProgressController()
		{
			m_updateBar = new DelegateUpdateBar(this.UpdateBar);
		}
		
		public void Init(System.Windows.Forms.ProgressBar prgBar, System.Windows.Forms.Control parent)
		{
			m_prgBar = prgBar;
			m_parent = parent;
		}
		public void Clear()
		{
			m_min = 0;
			m_max = 100;
			m_factor = 1;
			m_pos = 0;
			m_nPos = 0;

			ShowProgress();
		}
		public void InitRange(double min, double max)
		{
			try
			{
				m_min = min;
				m_max = max;
				m_pos = m_min;
				m_nPos = 0;

				// Maps the range onto 0 to 100: min 20 and max 70 give factor 2, so position 45
				// shows as 50.
				m_factor = 100.0/(m_max - m_min);
			}
			catch 
			{}
		}
		public void Increase()
		{
			m_pos ++;
			ShowProgress(m_pos);
		}
		public void	Increase(int n)
		{
			m_pos += n;
			ShowProgress(m_pos);
		}
		public void	ShowProgress(double pos)
		{
			m_pos = pos;
			try
			{
				int	nTmp = (int)((m_pos - m_min) * m_factor);
				// The update is posted only when the whole percentage changes, which limits
				// cross-thread calls.
				if (nTmp != m_nPos)
				{
					m_nPos = nTmp;
					m_parent.BeginInvoke(m_updateBar);
				}
			}
			catch
			{}
		}
		public void	ShowProgress()
		{	
			m_parent.BeginInvoke(m_updateBar); 
		}
		public void UpdateBar()
		{
			if (m_prgBar == null)	return;
			m_prgBar.Value = m_nPos;
			m_prgBar.Update();
		}
	}

}
