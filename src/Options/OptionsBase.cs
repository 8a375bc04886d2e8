/*
 * Abstract base for options objects that keeps values in a string-keyed dictionary and raises
 * OptionChanged each time SetValue stores a different value. DisplayName is looked up once from
 * the subclass's resource manager under Name plus "Text", and falls back to Name when that key is
 * absent. RequestSave only raises SaveRequested, so the saving itself is left to subscribers.
 */
using Renlerix.Enterprise.Infrastructure.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
namespace Renlerix.Enterprise.Infrastructure.Options
{
  public abstract class OptionsBase : IOptionsBase, IOptions
  {
    /// <summary>
    /// Created in the constructor, so the getters never see a null dictionary.
    /// </summary>
    protected Dictionary<string, object> options;

    public event OptionChangedEvent OptionChanged;

    public event Action SaveRequested;
    
    public abstract string Name { get; }
    
    public virtual string DisplayName
    {
      get
      {
        if (this.displayName == null)
        {
          Type type = this.GetType();
          ResourceManager manager = ResourceExtensions.GetResourceManager(type);
          // The resource string or the Name fallback is cached in displayName, so the lookup runs
          // only once per instance.
          this.displayName = manager.GetString(this.Name + "Text");
          if (this.displayName == null)
            this.displayName = this.Name;
        }
        return this.displayName;
      }
    }

    public abstract System.Drawing.Image Image { get; }
    
    public abstract System.Type EditorType { get; }
    
    public OptionsBase()
    {
      this.options = new Dictionary<string, object>();
    }
    protected string displayName;
    
    protected virtual void OnOptionChanged(string option)
    {
      if (this.OptionChanged != null)
        this.OptionChanged(option);
    }
    
    public virtual object GetValue(string type)
    {
      if (this.options.ContainsKey(type))
        return this.options[type];
      return null;
    }
    
    public virtual T GetValue<T>(string type)
    {
      // A missing key yields default(T), for example 0 for int, while a stored value of another
      // type makes the cast throw.
      if (this.options.ContainsKey(type))
        return (T) this.options[type];
      return default (T);
    }
    
    public virtual void SetValue(string option, object value)
    {
      object currentValue = null;
      bool unchanged = false;
      // A value counts as unchanged only when it equals an existing non-null value, so storing
      // null over null still raises the event.
      if (this.options.TryGetValue(option, out currentValue))
        unchanged = currentValue != null && currentValue.Equals(value);
      if (unchanged)
        return;
      this.options[option] = value;
      this.OnOptionChanged(option);
    }
    
    public virtual void RequestSave()
    {
      if (this.SaveRequested != null)
        this.SaveRequested();
    }

  }
}
