/*
 * Fills one skill row's icon, name and description texts and keeps the skill id.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetAvatarSkill : MonoBehaviour
{
	[SerializeField]
	private Image image;

	[SerializeField]
	private Text name;

	[SerializeField]
	private Text description;

	private int skillId;

	public void Init(int skillId, Sprite sprite, float time, string name, string description)
	{
		this.skillId = skillId;
		this.image.sprite = sprite;
		this.name.text = name;
		this.description.text = description;
	}
}
