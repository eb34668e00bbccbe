/*
 * Mesh resource that holds mesh vectors and a texture offset, and builds once, in its constructor,
 * the distinct non-negative unique IDs of those vectors.
 */
using System;
using System.Collections.Generic;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Resources
{
    public class AnimatedMeshResource : MeshResource
    {
        private List<Int32> uniqueIDs = new List<Int32>();

        public IReadOnlyList<Int32> UniqueIDs => this.uniqueIDs;

        public IReadOnlyList<MeshVector> MeshVectors {get; } = new List<MeshVector>();
        
        public Vector2D TextureOffset { get; set; }
  
        public AnimatedMeshResource(List<MeshVector> meshVectors, Object value, TextureResource texture) : base(value, texture)
        {
            MeshVectors = meshVectors;
            foreach (MeshVector meshVector in MeshVectors)
            {
                // Negative IDs are skipped and repeats are kept once, in first-seen order: IDs 3,
                // -1, 3, 5 give [3, 5].
                if (meshVector.UniqueID >= 0 && !this.uniqueIDs.Contains(meshVector.UniqueID))
                {
                    this.uniqueIDs.Add(meshVector.UniqueID);
                }
            }
        }
    }
}
