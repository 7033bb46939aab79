/*
 * Carries one unit item to event handlers. The item can only be set by the constructor.
 */
using System;

using GALMETRA.Common;

namespace GALMETRA.DataManagement.Core.Controls.UserControls;

public class UnitEventArgs : EventArgs
{
	public IUnitItem UnitItem
	{
		get;
		private set;
	}

	public UnitEventArgs(IUnitItem unitItem)
	{
		this.UnitItem = unitItem;
	}

}
