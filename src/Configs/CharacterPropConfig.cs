/*
 * Holds a model id and a parent name; MergeAssetIds passes ModelId to the caller's collection
 * without a null check.
 */
namespace Configs
{
    public class CharacterPropConfig : IAssetContainer
    {
        public string ModelId
        {
            get;
            set;
        }

        public string ParentName
        {
            get;
            set;
        }

        public void MergeAssetIds(System.Collections.Generic.ICollection<string> assetIds)
        {
            assetIds.Add(this.ModelId);
        }
    }
}
