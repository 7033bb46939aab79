/*
 * Gives static access to the event-plan services registered on the shared root work item.
 */
using System;

using Microsoft.Practices.CompositeUI;

namespace GALMETRA.DataManagement.EventPlanningModule.Services
{
	internal class ServiceCollection : Core.Services.CoreServices
	{
		public static IEventPlanServices EventPlans
		{
			get
			{
				// Fails with a clear message when the root work item is not yet set.
				if (Core.DependentModuleLoaderService.RootWorkItem == null)
					throw new InvalidOperationException("Work item has not been set");

				return Core.DependentModuleLoaderService.RootWorkItem.Services.Get<IEventPlanServices>();
			}
		}
	}
}
