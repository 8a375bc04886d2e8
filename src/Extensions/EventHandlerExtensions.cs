/*
 * Raises a generic event only when it has subscribers, so callers skip the null check.
 */
namespace Renlerix.Enterprise.Infrastructure.Extensions {
	using System;

	public static class EventHandlerExtensions {
		public static void Raise<TArgs>(this EventHandler<TArgs> handler, object sender, TArgs args) where TArgs : EventArgs {
			if (handler != null) {
				handler(sender, args);
			}
		}
	}
}
