/*
 * Abstract base for a named group of settings. Values sit in a string-keyed dictionary, SetValue
 * writes them and raises SettingChanged, and RequestSave raises SaveRequested for a listener to
 * act on. DisplayName is resolved once from resources and cached.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using System.Resources;

using Renlerix.Enterprise.Infrastructure.Resources;

namespace Renlerix.Enterprise.Infrastructure.Settings
{
	public abstract class SettingsBase: ISettingsBase
	{
		protected string displayName;

		protected Dictionary<string, object> settings;

		public event SettingChangedEvent SettingChanged;
		public event SaveRequestedEvent SaveRequested;

		public abstract string Name
		{
			get;
		}

		public SettingsBase()
		{			
			settings = new Dictionary<string, object>();
		}

		public virtual Image Image
        {
            get
            {
				return null;
            }
        }

		public virtual Type EditorType
		{
			get
			{
				return null;
			}
		}

		public virtual string DisplayName
		{
			get
			{
				if(displayName == null)
				{
					var thisType = GetType();

					var resourceManager = thisType.GetResourceManager();

					// The resource key is Name plus "Text"; if it is missing, Name itself is used.
					// The result is cached, so the lookup runs only once.
					displayName = resourceManager.GetString(Name + "Text");

					if(displayName == null)
					{
						displayName = Name;
					}
				}

				return displayName;
			}
		}

		protected virtual void OnSettingChanged(string setting)
		{ 
			if(SettingChanged != null)
			{
				SettingChanged(setting);
			}
		}

		public virtual object GetValue(string type)
		{
			if(settings.ContainsKey(type) == true)
			{
				return settings[type];
			}

			return null;
		}

		public virtual T GetValue<T>(string type)
		{
			if (settings.ContainsKey(type) == true)
			{
				// A stored value of another type throws InvalidCastException; a missing key gives
				// default(T).
				return (T)settings[type];
			}

			return default(T);
		}

		public virtual void SetValue(string setting, object value)
		{
			object currentValue = null;
			bool changed = false;

			if (settings.TryGetValue(setting, out currentValue) == true)
			{
				// Despite its name, changed is true when the stored value equals the new one. A
				// new key or a stored null always writes and raises the event.
				changed = ((currentValue != null) && (currentValue.Equals(value) == true));
			}

			if (changed == false)
			{
				settings[setting] = value;

				OnSettingChanged(setting);
			}
		}

		public virtual void RequestSave()
		{ 
			if(SaveRequested != null)
			{
				SaveRequested(this);
			}
		}
	}
}
