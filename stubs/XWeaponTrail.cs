// Stand-in for X-WeaponTrail (Xft), the weapon trail effect asset: only the trail's mesh object the game removes.
using UnityEngine;

namespace Xft
{
	public class XWeaponTrail : MonoBehaviour
	{
		public GameObject mMeshObj;
	}
}
