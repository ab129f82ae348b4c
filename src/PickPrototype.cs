using UnityEngine;

/// <summary>
/// Inspector data for Woz2PickBonus. The per-level arrays are parallel and indexed by level, which
/// is also the EPickStage value.
/// </summary>
public class PickPrototype : MonoBehaviour
{
	public enum EPickStage
	{
		EPS_Invalid = -1,
		EPS_A,
		EPS_B,
		EPS_C
	}

	public enum EBadGuyAnims
	{
		EBGA_A_Intro,
		EBGA_A_Loop,
		EBGA_A_Win,
		EBGA_A_Fail,
		EBGA_B_Intro,
		EBGA_B_Loop,
		EBGA_B_Win,
		EBGA_B_Fail,
		EBGA_C_Intro,
		EBGA_C_Loop,
		EBGA_C_Win,
		EBGA_C_Fail
	}

	[System.Serializable]
	public class TransformArray
	{
		public Transform[]	transforms;
	}

	public EPickStage[]			stage;
	public TransformArray[]		positions;
	public SpriteGameObject[]	pick;
	public SpriteGameObject[]	revealGood;
	public SpriteGameObject[]	revealBad;
	public GameObject[]			particle;
	public CustomFont[]			fontEngine;
	public Transform[]			goodGuysPos;
	public Transform[]			badGuysPos;
	public Animation			pickCamAnim;
	public AnimationClip[]		pickAnimClips;
	public Animation			badGuyAnim;
	public EBadGuyAnims[]		badGuyAnimEnums;
	public AnimationClip[]		badGuyAnimClips;
}
