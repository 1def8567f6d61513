/*
 * Scene prop config: a name, a model id, placement inherited from TransformConfig, and a list of
 * actions to run on the created object. In XML the Actions list may mix CreateAnimationController,
 * SetRenderQueue and SetLayer elements, which are read as object and then cast to IPropAction.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using PropActions = Configs.PropActions;

namespace Configs
{
    public class PropConfig : TransformConfig, IAssetContainer
    {
        public string Name
        {
            get;

            // Serialization only
            set;
        }

        public string ModelId
        {
            get;

            // Serialization only
            set;
        }

        [XmlIgnore]
        public IList<IPropAction> Actions
        {
            get;

            // Serialization only
            private set;
        }

        /***** BEGIN SERIALIZATION ONLY *****/
        [XmlArray("Actions")]
        [XmlArrayItem(typeof(PropActions.CreateAnimationController))]
        [XmlArrayItem(typeof(PropActions.SetRenderQueue))]
        [XmlArrayItem(typeof(PropActions.SetLayer))]
        public object[] _Actions
        {
            get { throw new System.InvalidOperationException("Cannot retrieve property directly."); }
            // Each of the three mapped types implements IPropAction, so the cast succeeds for
            // every element the serializer can produce here.
            set { this.Actions = new ReadOnlyCollection<IPropAction>(System.Array.ConvertAll(value, action => (IPropAction)action)); }
        }
        /***** END SERIALIZATION ONLY *****/

        public void MergeAssetIds(ICollection<string> assetIds)
        {
            // A prop without a model id adds nothing.
            if (this.ModelId != null)
            {
                assetIds.Add(this.ModelId);
            }
        }
    }
}
