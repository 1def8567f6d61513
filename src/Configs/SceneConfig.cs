/*
 * Base scene config read from XML, holding three read-only lists: props, places and camera views.
 * Each list is filled through a write-only array property and is null when its element is absent.
 * MergeAssetIds gathers asset ids by asking each prop, in order, to add its own, and subclasses
 * may override it to add more.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Configs
{
    public class SceneConfig : IAssetContainer
    {
        [XmlIgnore]
        public IList<PropConfig> Props
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("Props")]
        [XmlArrayItem("PropConfig")]
        public PropConfig[] _Props
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { this.Props = new ReadOnlyCollection<PropConfig>(value); }
        }
        /***** END SERIALIZATION ONLY *****/

        public virtual void MergeAssetIds(ICollection<string> assetIds)
        {
            // Props is read once into a local; a scene with no Props element adds nothing.
            IList<PropConfig> props = this.Props;

            if (props != null)
            {
                int count = props.Count;
                for (int i = 0; i < count; i++)
                {
                    // Each prop adds only a non-null ModelId. Two props sharing a model therefore
                    // give duplicate entries unless the caller's collection removes them.
                    props[i].MergeAssetIds(assetIds);
                }
            }
        }

        [XmlIgnore]
        public IList<ScenePlaceConfig> Places
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("Places")]
        [XmlArrayItem("ScenePlaceConfig")]
        public ScenePlaceConfig[] _Places
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            // Places are ScenePlaceConfig entries, each a position, rotation, collider size and
            // optional string parameter.
            set { this.Places = new ReadOnlyCollection<ScenePlaceConfig>(value); }
        }
        /***** END SERIALIZATION ONLY *****/

        [XmlIgnore]
        public IList<SceneCameraViewConfig> CameraViews
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("CameraViews")]
        [XmlArrayItem("SceneCameraViewConfig")]
        public SceneCameraViewConfig[] _CameraViews
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            set { this.CameraViews = new ReadOnlyCollection<SceneCameraViewConfig>(value); }
        }
        /***** END SERIALIZATION ONLY *****/
    }
}
