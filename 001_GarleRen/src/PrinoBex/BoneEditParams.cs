/*
 * Holds the state of a bone edit: two flags, the bone's name and a rotation, which starts at
 * Quat.IDENTITY.
 */
using PrinoBex;
using GarleRen.RPC;

namespace PrinoBex
{
    public class BoneEditParams
    {
        public bool IsEditingBone {get; set;}
        public bool IsTransformingBone { get; set; }
        public string EditBoneName { get; set; }
        public Quat EditRotation { get; set; }

        public BoneEditParams()
        {
            IsTransformingBone = false;
            IsEditingBone = false;
            EditBoneName = "";
            EditRotation = Quat.IDENTITY;
        }

        /// <summary>
        /// The copy starts from constructor defaults and then takes the editing flag, bone name and
        /// rotation, so its IsTransformingBone is false.
        /// </summary>
        public BoneEditParams Clone()
        {
            BoneEditParams clone = new BoneEditParams();
            clone.IsEditingBone = this.IsEditingBone;
            clone.EditBoneName = this.EditBoneName;
			clone.EditRotation = this.EditRotation;
            return clone;
        }
    }
}
