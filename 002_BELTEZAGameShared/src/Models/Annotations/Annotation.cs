/*
 * Serializable template for an on-screen annotation, holding a tint, a list of timed effects, a
 * looping flag, and a world-space and pixel offset. Every stored property goes through
 * UpdateProperty from Observable, so changes raise notifications. GetInstance turns the template
 * into a runtime AnnotationInstance bound to a container. That instance copies these values once
 * when it is built, so later edits to the template do not reach instances that already exist.
 */
using BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Annotations
{
    public abstract class Annotation : Observable
    {
        #region Fields

        private Color color = Color.White;
        private BulkObservableCollection<AnnotationEffect> effects = new BulkObservableCollection<AnnotationEffect>();
        /// <summary>
        /// Defaults to true, so a new annotation restarts its effect timeline instead of finishing
        /// once its effects have run.
        /// </summary>
        private bool isRecycling = true;
        private Vector3D offset = Vector3D.Zero;
        private Point2D pixelOffset = Point2D.Zero;

        #endregion

        #region Constructor

        protected Annotation()
        {
            Effects = new BulkObservableCollection<AnnotationEffect>();
        }

        #endregion

        #region Properties

        public virtual Color Color
        {
            get => color;
            set => UpdateProperty(ref color, value);
        }
        public BulkObservableCollection<AnnotationEffect> Effects
        {
            get => effects;
            set => UpdateProperty(ref effects, value);
        }
        public bool IsRecycling
        {
            get => isRecycling;
            set => UpdateProperty(ref isRecycling, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Name { get; set; }

        public Vector3D Offset
        {
            get => offset;
            set => UpdateProperty(ref offset, value);
        }

        /// <summary>
        /// Each component setter builds a whole new Vector3D and assigns it through Offset, so
        /// changing one axis raises the same notification as setting Offset. Serializers ignore
        /// these because Offset already carries the value.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float OffsetX 
        { 
            get => offset.X; 
            set => Offset = new Vector3D(value, offset.Y, offset.Z); 
        }
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float OffsetY 
        { 
            get => offset.Y; 
            set => Offset = new Vector3D(offset.X, value, offset.Z); 
        }
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public float OffsetZ 
        { 
            get => offset.Z; 
            set => Offset = new Vector3D(offset.X, offset.Y, value); 
        }

        public Point2D PixelOffset
        {
            get => pixelOffset;
            set => UpdateProperty(ref pixelOffset, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int PixelOffsetX
        {
            get => pixelOffset.X;
            set => PixelOffset = new Point2D(value, pixelOffset.Y);
        }
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int PixelOffsetY
        {
            get => pixelOffset.Y;
            set => PixelOffset = new Point2D(pixelOffset.X, value);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Concrete types return their matching instance subtype. The container is kept on the
        /// instance, and text instances use it as the local data source for span generation.
        /// </summary>
        public abstract AnnotationInstance GetInstance(object container);
        
        #endregion
    }

}
