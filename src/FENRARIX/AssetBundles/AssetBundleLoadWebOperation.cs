/*
 * Represents an asset bundle load as an operation whose completion is the private done flag.
 * IsDone and Update both report that flag, and MoveNext returns its negation, so stepping
 * continues until done.
 */
using UnityEngine;

namespace FENRARIX.AssetBundles
{
    public class AssetBundleLoadWebOperation : LoadAssetBundleOperation
    {
        private string m_assetBundleName;

        private string m_baseAbsolutePath;
        private string m_ManifestName;

        public AssetBundleLoadWebOperation(string baseAbsolutePath, string assetBundleName, string manifestName)
        {
            m_baseAbsolutePath = baseAbsolutePath;
            this.m_assetBundleName = assetBundleName;
            this.m_ManifestName = manifestName;
        }

        /// <summary>
        /// Returning true tells the caller stepping this operation to keep going.
        /// </summary>
        public override bool MoveNext()
        {
            bool check = !IsDone();
            return check;
        }

        private bool done;

        public override bool Update()
        {
            return done;
        }

        public override bool IsDone()
        {
            return done;
        }
    }
}
