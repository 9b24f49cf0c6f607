/*
 * On Start, loads the selected avatar's skill cut-in sprite from its SkillCutIn atlas by the name
 * "Avatar_<AvatarName>_SkillCutin" and puts it on the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillCutIn : MonoBehaviour
{
	[SerializeField]
	private Image cutInAvatarImage;

	private void Start()
	{
		int selectAvatarId = PlayerData.GetSelectAvatarId();
		AvatarMaster.Avatar avatar = AvatarManager.GetAvatar(selectAvatarId);
		string spriteName = string.Format("Avatar_{0}_SkillCutin", avatar.AvatarName);
		this.cutInAvatarImage.sprite = AssetBundlePackageResouces.Avatar.GetAvatarSprite(selectAvatarId, spriteName, AssetBundleAvatar.eAtlasType.SkillCutIn);
	}
}
