// Stand-in for the host program's physics part that builds colliders for the RPG's actors and
// doodads. Each collider is unit-sized (the physics object scales it by its Size) and centred on
// the object: the box around the shape's diameter and height, or the convex hull of the points
// given for a hull. Shape, diameter, height and points come from the character's, enemy's or
// entity script's collider settings, else from the map scene settings of the database.
using System.Collections.Generic;
using System.Linq;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// Builds unit colliders from collider settings.
	/// </summary>
	public class ColliderBuilder : IColliderBuilder
	{
		#region Properties

		/// <summary>
		/// Gets whether this object is sealed: never.
		/// </summary>
		public bool IsSealed => false;

		#endregion

		#region Methods

		/// <summary>
		/// Builds the collider of the map scene settings.
		/// </summary>
		public Collider Generate() => Build(null, null, null, null);

		/// <summary>
		/// Builds an actor's collider: an entity's or vehicle's as their overloads do, a hero's
		/// from its character, a battler's from its enemy or its hero's character, any other from
		/// the map scene settings.
		/// </summary>
		public Collider Generate(IActor actor) => actor switch
		{
			IEntityActor entityActor => Generate(entityActor),
			IVehicleActor vehicleActor => Generate(vehicleActor),
			IHero hero => Build(hero.CharacterReference?.ColliderShape, hero.CharacterReference?.ColliderDiameter, hero.CharacterReference?.ColliderHeight, hero.CharacterReference?.ColliderPoints),
			IBattler { Enemy: not null } battler => Build(battler.Enemy.ColliderShape, battler.Enemy.ColliderDiameter, battler.Enemy.ColliderHeight, battler.Enemy.ColliderPoints),
			IBattler battler => Build(battler.Hero?.CharacterReference?.ColliderShape, battler.Hero?.CharacterReference?.ColliderDiameter, battler.Hero?.CharacterReference?.ColliderHeight, battler.Hero?.CharacterReference?.ColliderPoints),
			_ => Generate(),
		};

		/// <summary>
		/// Builds a doodad's collider: a box of one tile.
		/// </summary>
		public Collider Generate(IDoodadInstance doodad) => Box(ColliderShape.Box, 1f, 1f);

		/// <summary>
		/// Builds an entity's collider from its current script.
		/// </summary>
		public Collider Generate(IEntityActor entityActor)
		{
			var script = entityActor.EntityScriptHandler?.EntityScript;
			return Build(script?.ColliderShape, script?.ColliderDiameter, script?.ColliderHeight, script?.ColliderPoints);
		}

		/// <summary>
		/// Builds a vehicle's collider: vehicles have no collider settings, so the map scene's.
		/// </summary>
		public Collider Generate(IVehicleActor vehicleActor) => Generate();

		/// <summary>
		/// Builds a box of the given footprint diameter and height, centred on the origin.
		/// </summary>
		private static Collider Box(ColliderShape shape, float diameter, float height)
		{
			float x = diameter / 2f;
			float y = height / 2f;
			return Collider.ConvexHull(new[]
			{
				new Vector3D(-x, -y, -x), new Vector3D(x, -y, -x), new Vector3D(-x, -y, x), new Vector3D(x, -y, x),
				new Vector3D(-x, y, -x), new Vector3D(x, y, -x), new Vector3D(-x, y, x), new Vector3D(x, y, x),
			}) with { Shape = shape };
		}

		/// <summary>
		/// Builds a collider from settings, each missing one taken from the map scene settings: a
		/// hull of its points, or (for the other shapes, or a hull without points) the box around
		/// the diameter and height.
		/// </summary>
		private static Collider Build(ColliderShape? shape, float? diameter, float? height, List<Vector3D> points)
		{
			var settings = RPGAgent.Database?.System?.SceneMap;
			ColliderShape chosen = shape ?? settings?.DefaultColliderShape ?? ColliderShape.Capsule;
			List<Vector3D> hull = points?.Count > 0 ? points : settings?.DefaultColliderPoints;
			if (chosen == ColliderShape.ConvexHull && hull?.Count > 0)
			{
				return Collider.ConvexHull(hull.ToArray());
			}

			return Box(chosen == ColliderShape.ConvexHull ? ColliderShape.Box : chosen, diameter ?? settings?.DefaultColliderDiameter ?? 0.75f, height ?? settings?.DefaultColliderHeight ?? 1f);
		}

		#endregion
	}
}
