/*
 * Exposes a collection of reference-type items as an observable property whose collection instance
 * is kept for the object's lifetime.
 */
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Database;

public class ObservableDatabaseSet<T> : Observable where T : class
{
	#region Fields

	private BulkObservableCollection<T> items = [];

	#endregion

	#region Properties

	public BulkObservableCollection<T> Items
	{
		get => items;
		set
		{
			// Assigning the same instance returns early, because clearing it first would also
			// empty the source being copied.
			if (items == value)
				return;

			// The existing collection is cleared and refilled rather than replaced, so holders of
			// the old reference see the new items; a null value simply leaves it empty.
			items.Clear();

			if (value is not null)
			{
				foreach (var item in value)
				{
					items.Add(item);
				}
			}

			RaisePropertyChanged(nameof(Items));
		}
	}

	#endregion

	#region Methods

	public T GetValueAtIndexOrDefault(int index) => Items.GetValueAtIndexOrDefault(index);

	/// <summary>
	/// Keeps the inherited Tag out of serialized output.
	/// </summary>
	public override bool ShouldSerializeTag() => false;

	#endregion
}
