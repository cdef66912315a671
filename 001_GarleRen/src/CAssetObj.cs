using System;
using System.Windows;

namespace GarleRen
{
    /// <summary>
    /// This class is a simple class used by all UI's to store data
    /// </summary>
    public class CAssetObj : ICloneable
    {       
        /// <summary>
        /// The given reference is stored as is, without copying it.
        /// </summary>
        public CAssetObj(CAssetRef assetRef)
        {
            AssetRef = assetRef;
        }

        public CAssetObj()
        {
            AssetRef = new CAssetRef();            
        }

        public CAssetRef AssetRef { get; set; }
        /// <summary>
        /// For example, FilePath "a/b.mesh" with Param "-x" gives "a/b.mesh -x". An empty Param
        /// adds nothing.
        /// </summary>
        public String GetFilePathAndParam()
        {
	        String filePathAndParam = AssetRef.FilePath;
	        if (AssetRef.Param.Length>0)	        
		        filePathAndParam += " "+AssetRef.Param;
	        return filePathAndParam;
        }

	    /// <summary>
	    /// The clone gets its own AssetRef copy, so changing it does not affect the original.
	    /// </summary>
	    public Object Clone()
        {
            CAssetObj clone = new CAssetObj();
            clone.AssetRef = this.AssetRef.Clone() as CAssetRef;            
            return clone;
        }


	    #region Operators
		/// <summary>
		/// The hash is based on AssetRef, as Equals compares AssetRef.
		/// </summary>
		public override int GetHashCode()
		{
			return AssetRef == null ? 0 : AssetRef.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			CAssetObj kOther = obj as CAssetObj;
			if (kOther == null)
				return false;
			return (this == kOther);
		}

		public static bool operator ==(CAssetObj kLeft, CAssetObj kRight)
		{
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(kLeft, kRight))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)kRight == null) || ((object)kLeft == null))
			{
				return false;
			}

			// Equality depends only on the two AssetRef values, compared with CAssetRef's ==
			// operator.
			return (kLeft.AssetRef == kRight.AssetRef);
		}

		public static bool operator !=(CAssetObj kLeft, CAssetObj kRight)
		{
			return !(kLeft == kRight);
		}
		#endregion Operators
    }
}
