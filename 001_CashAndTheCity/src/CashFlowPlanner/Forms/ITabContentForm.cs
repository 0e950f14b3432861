using System.Windows.Forms;

using CashFlowPlanner.Model;

namespace CashFlowPlanner.Forms
{
	/// <summary>
	/// Contract for a form shown inside a tab and bound to one plan at a time.
	/// </summary>
	public interface ITabContentForm
	{
		/// <summary>
		/// Places the form's content inside the given parent control.
		/// </summary>
		void DisplayOn(Control i_ParentControl);

		/// <summary>
		/// Binds itself to the CashFlowPlan
		/// </summary>
		void BindToPlan(CashFlowPlan i_Plan);

		/// <summary>
		/// Unbinds itself from the CashFlowPlan
		/// </summary>
		void UnbindFromPlan();
	}
}
