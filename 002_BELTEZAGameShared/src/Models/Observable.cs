using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BELTEZA.Game.Shared.Models
{
    /// <summary>
    /// Base class of every model that notifies listeners when one of its properties changes.
    /// </summary>
    public abstract class Observable : INotifyPropertyChanged
    {
        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Methods

        /// <summary>
        /// Newtonsoft.Json's hook that tells whether a model's Tag member is written out.
        /// </summary>
        public virtual bool ShouldSerializeTag() => true;

        /// <summary>
        /// Sets the field and raises <see cref="PropertyChanged"/> when the value differs.
        /// </summary>
        /// <returns><c>true</c> if the value changed; otherwise <c>false</c>.</returns>
        protected bool UpdateProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return UpdateProperty(ref field, value, new[] { propertyName });
        }

        /// <summary>
        /// Sets the field and raises <see cref="PropertyChanged"/> for each of the names when the
        /// value differs.
        /// </summary>
        /// <returns><c>true</c> if the value changed; otherwise <c>false</c>.</returns>
        protected bool UpdateProperty<T>(ref T field, T value, params string[] propertyNames)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;

            foreach (var propertyName in propertyNames)
            {
                OnPropertyChanged(propertyName);
            }

            return true;
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the property.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) => OnPropertyChanged(propertyName);

        /// <summary>
        /// Raises <see cref="PropertyChanged"/>; every notification goes through here.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Methods
    }
}
