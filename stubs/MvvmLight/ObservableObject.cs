// Stands in for GalaSoft.MvvmLight.ObservableObject (MvvmLightLibs, not served): property-change notification for the view models.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace GalaSoft.MvvmLight
{
	/// <summary>
	/// Raises PropertyChanged only; MvvmLight's ObservableObject also has PropertyChanging and Set
	/// helpers.
	/// </summary>
	public class ObservableObject : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public virtual void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
		{
			var member = propertyExpression?.Body as MemberExpression
				?? throw new ArgumentException("The expression must name a property.", nameof(propertyExpression));
			RaisePropertyChanged(member.Member.Name);
		}
	}
}
