/*
 * Observable definition of a projection: a name plus an editable collection of elements.
 * GetInstance builds a runtime ProjectionInstance bound to a source object.
 */
using BELTEZA.Game.Shared.Models.Projections.Elements;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.Shared.Models.Projections
{
    public class Projection : Observable
    {
        private ObservableCollection<ProjectionElement> elements = new ObservableCollection<ProjectionElement>();
        private string name;

        public ObservableCollection<ProjectionElement> Elements
        {
            get => elements;
            set => UpdateProperty(ref elements, value);
        }

        public string Name
        {
            get => name;
            set => UpdateProperty(ref name, value);
        }

        public ProjectionInstance GetInstance(object source) => new ProjectionInstance(this, source);
    }
}
