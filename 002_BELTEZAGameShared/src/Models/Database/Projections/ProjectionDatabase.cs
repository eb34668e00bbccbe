/*
 * Registers an observable database set whose items are Projection models.
 */
using BELTEZA.Game.Shared.Models.Projections;

namespace BELTEZA.Game.Shared.Models.Database.Projections;
public class ProjectionDatabase : ObservableDatabaseSet<Projection>
{
    public ProjectionDatabase() { }
}
