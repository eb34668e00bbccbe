/*
 * Abstract base for loaded resources. Setting Source unloads the old value, registers use of the
 * new source under the current Lifetime, then reloads Value and raises ValueLoaded, so Lifetime
 * must be set before Source. Dispose clears Source, which unregisters the source and nulls Value.
 */
using System;
using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.Shared.Models.Resources
{
	public abstract class BaseResource : IDisposable
	{
		#region Fields
		
		private String source;

		#endregion

		#region Events

		public event EventHandler ValueLoaded;

		#endregion

		#region Properties
		
		public Boolean IsDisposed { get; private set; }

		public ResourceLifetime Lifetime { get; set; }

		public String Source
		{
			get => source;
			set
			{
				if (source == value)
					return;

				// UnloadValue reads the field, so it unregisters the old source because the field
				// is not yet overwritten.
				if (source != null)
				{
					UnloadValue();
				}

				source = value;

				if (source != null)
				{
					GameAgent.Resources.RegisterResourceUsage(source, Lifetime);					
				}

				ReloadValue();
			}
		}

		public Object Value { get; protected set; }

		#endregion

		#region Methods

		public virtual void Dispose()
		{
			IsDisposed = true;
			Source = null;
		}

		protected abstract Object LoadValue();
		
		protected virtual void UnloadValue()
		{
			GameAgent.Resources.UnregisterResourceUsage(source);
		}

		protected void ReloadValue()
		{
			Value = source != null ? LoadValue() : null;
			ValueLoaded?.Invoke(this, EventArgs.Empty);
		}

		#endregion
	}
}
