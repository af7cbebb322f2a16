/*
 * Wraps the Animator on the same object and plays named states on layer 0 for a player, an enemy
 * or a helper "friend". Init and InitFriend register the instance in the static s_player, s_enemy
 * or s_friend slot. The private On... methods and JumpOutComplete turn animation callbacks into
 * static events, and several of them fire only when isPlayer is set. Play is used for states that
 * must start at once, and CrossFade for attacks, taps, idle and special. A non-player's
 * death-complete callback schedules its parent to be hidden with Invoke, and Init cancels that
 * timer.
 */
using System;
using UnityEngine;

public class AnimationController : MonoBehaviour
{
	/// <summary>
	/// Each slot holds the last controller that called Init (player or enemy) or InitFriend; a
	/// later call overwrites it.
	/// </summary>
	public static AnimationController s_player = null;
	public static AnimationController s_enemy = null;
	public static AnimationController s_friend = null;

	public bool isPlayer = false;

	public static System.Action<bool, AttackDirection> OnReachHitPoint;
	public static System.Action<bool> OnDeathAnimationComplete;
	public static System.Action OnTapHitAnimationComplete;

	public static System.Action OnPlayerRevive;

	public static System.Action OnPlayerCoverStart;

	public static System.Action OnLotteryAnimFinish;

	public static System.Action<bool> OnJumpOutComplete;

	public static event System.Action<AnimationController, bool> OnBeHit;

	public static event System.Action<AnimationController, string> OnAnimationBegin;

	public static event System.Action<bool> OnSpecialAnimComplete;
	
	private Animator m_animator;

	public bool isFriend = false;

	private void Awake()
	{
		// InitAnimator fetches the Animator only while the cached field is null, so calling it
		// again from Init or InitFriend only re-checks the field.
		this.InitAnimator();
	}

	public void Init()
	{
		this.InitAnimator();
		if (isPlayer)
		{
			s_player = this;
		}
		else
		{
			s_enemy = this;
		}

		// Cancels a DisappearParent still pending from OnDeathComplete, so that a reinitialised
		// enemy is not hidden 0.9 s after it comes back.
		if(this.IsInvoking("DisappearParent"))
		{
			this.CancelInvoke("DisappearParent");
		}

		this.TriggerIdle();
	}

	private void InitAnimator()
	{
		if (m_animator == null)
		{
			m_animator = this.GetComponent<Animator>();
		}
	}

	public void PlayAnim(string stateName)
	{
		m_animator.Play(stateName);
	}

	public void CrossFade(string stateName, float t)
	{
		m_animator.CrossFadeInFixedTime(stateName, t);
	}

	public bool IsIdle()
	{
		// True only when "idle" is the current state and no transition is running; during a
		// crossfade into idle it is still false.
		return m_animator.GetCurrentAnimatorStateInfo(0).IsName("idle") && !m_animator.IsInTransition(0);
	}

	public bool IsDeath()
	{
		var stateInfo = m_animator.GetCurrentAnimatorStateInfo(0);
		// Only the four defeat and disappear states count; "playerDefeated" does not.
		return 
            stateInfo.IsName("defeated_1") || stateInfo.IsName("disappear_1") || 
			stateInfo.IsName("defeated_2") || stateInfo.IsName("disappear_2");
	}

	public bool IsSpecial()
	{
		return m_animator.GetCurrentAnimatorStateInfo(0).IsName("special");
	}

	public void TriggerAutoAttack(string name, float t)
	{
		this.CrossFade(name, t);
	}

	public void TriggerBeHit(AttackDirection direction, bool isSpecial)
	{
		// A direction other than E, N, S or W maps to a null state name.
		this.PlayAnim(GetBeHitAnimNameByDirection(direction));
		this.NotifyBeHit(isSpecial);
	}

	public AnimatorStateInfo CurrentAnimatorState
	{
		get
		{
			return m_animator.GetCurrentAnimatorStateInfo(0);
		}
	}

	public void ToIdle(float t)
	{
		this.CrossFade("idle", t);
	}

	public void TriggerDeath(AttackDirection direction, bool isSpecial)
	{
		// E and S, and any other direction, play defeated_1; N and W play defeated_2. Listeners
		// then get OnBeHit as for a normal hit.
		this.PlayAnim(GetDeathAnimNameByDirection(direction));
		this.NotifyBeHit(isSpecial);
	}

	public void TriggerPlayerDie()
	{
		this.PlayAnim("playerDefeated");
		// A player's death is always reported as special.
		this.NotifyBeHit(true);
	}

	public void TriggerTapHit(string name, float t)
	{
		this.CrossFade(name, t);
	}

	public void ChangeSpeed(float speed)
	{
		m_animator.speed = speed;
	}

	public void TapSpeedRecover()
	{
		m_animator.speed = 1f;
	}

	/// <summary>
	/// At this state, player can tap to hit enemy.
	/// </summary>
	/// <returns>can tap hit or not.</returns>
	public bool CanTapHit()
	{
		var curState = m_animator.GetCurrentAnimatorStateInfo(0);
		var nextState = m_animator.GetNextAnimatorStateInfo(0);
		// A tap is refused while the current or the incoming state is tagged "tap", so taps cannot
		// stack during a tap animation or the crossfade into one.
		if (curState.IsTag("tap") || nextState.IsTag("tap"))
		{
			return false;
		}
		return true;
	}

	public bool IsTag(string tag)
	{
		var stateInfo = m_animator.GetCurrentAnimatorStateInfo(0);
		// Returns false during any transition, even when the current state has the tag.
		return stateInfo.IsTag(tag) && !m_animator.IsInTransition(0);
	}

	public void TriggerEvolve()
	{
        this.PlayAnim("evolve");
	}

	public void TriggerPrestige()
	{
		this.PlayAnim("prestige");
	}

    public void TriggerSpecial()
    {
        this.CrossFade("special", 0.25f);
    }

	public void TriggerIdle()
	{
		this.PlayAnim("idle");
	}

	public void Revive()
	{
		this.PlayAnim("revive");
	}

	private void OnHitPoint(string direction)
	{
		if (null != OnReachHitPoint)
		{
		    // The argument is upper-cased before parsing, so "e" becomes AttackDirection.E; a name
		    // that is not an enum member makes Enum.Parse throw. The parse runs only when
		    // OnReachHitPoint has a subscriber.
		    AttackDirection dir = (AttackDirection)Enum.Parse(typeof(AttackDirection), direction.ToUpper());
		    OnReachHitPoint(this.isPlayer, dir);
		}
	}

	private void OnTapHitComplete()
	{
		if (OnTapHitAnimationComplete != null)
		{
			OnTapHitAnimationComplete();
		}
	}

	private void OnDeathComplete()
	{
		// Only non-players hide their parent, 0.9 s after the death animation completes.
		if (!this.isPlayer) {
			this.Invoke("DisappearParent", 0.9f);
		}

		if (OnDeathAnimationComplete != null)
		{
			OnDeathAnimationComplete(this.isPlayer);
		}
	}

	private void OnPrestigeComplete()
	{
		if (!this.isPlayer)
		{
			// Only the player's controller raises OnLotteryAnimFinish.
			return;
		}
		if (OnLotteryAnimFinish != null)
		{
			OnLotteryAnimFinish();
		}
	}

	private void OnPlayerBlackCoverStart()
	{
		if (this.isPlayer && OnPlayerCoverStart != null)
		{
			OnPlayerCoverStart();
		}
	}

	private void DisappearParent() 
	{
		// Deactivates the parent GameObject rather than this one, so the controller must sit under
		// a parent.
		this.transform.parent.gameObject.SetActive(false);
	}

	private void OnReviveComplete()
	{
		if (this.isPlayer && OnPlayerRevive != null)
		{
			OnPlayerRevive();
		}
	}

	public static string GetBeHitAnimNameByDirection(AttackDirection direction)
	{
		switch (direction)
		{
			case AttackDirection.E:
				{
					return "behit_e";
				}
			case AttackDirection.N:
				{
					return "behit_n";
				}
			case AttackDirection.S:
				{
					return "behit_s";
				}
			case AttackDirection.W:
				{
					return "behit_w";
				}
			default:
				{
					return null;
				}
		}
	}

	public static string GetDeathAnimNameByDirection(AttackDirection direction)
	{
		switch (direction)
		{
			case AttackDirection.E:
				{
					return "defeated_1";
				}
			case AttackDirection.N:
				{
					return "defeated_2";
				}
			case AttackDirection.S:
				{
					return "defeated_1";
				}
			case AttackDirection.W:
				{
					return "defeated_2";
				}
			default:
				{
					return "defeated_1";
				}
		}
	}

	public static string GetKilledAnimNameByDirection(AttackDirection direction)
	{
		switch (direction)
		{
			case AttackDirection.E:
				{
					return "kill_1";
				}
			case AttackDirection.N:
				{
					return "kill_2";
				}
			case AttackDirection.S:
				{
					return "kill_1";
				}
			case AttackDirection.W:
				{
					return "kill_2";
				}
			default:
				{
					return "kill_1";
				}
		}
	}

	public string GetCurrentAnimationName()
	{
		// Reads the first clip on layer 0; this throws if no clip is playing there.
		return this.m_animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
	}

	private void OnPlayBegin(string animName)
	{
		if (OnAnimationBegin != null)
		{
			OnAnimationBegin(this, animName);
		}
	}

	private bool ChestFilter(string stateName)
	{
		// Only objects whose name contains "red" can pass. For them, hit, idle, defeat and
		// disappear states return false and any other state returns true; for example "attack"
		// returns true. Objects without "red" in the name always return false.
		if (gameObject.name.Contains("red"))
		{
			if (stateName.Contains("hit") || stateName.Contains("idle") || stateName.Contains("defeated_1") || stateName.Contains("disappear_1") || stateName.Contains("defeated_2") || stateName.Contains("disappear_2"))
			{
				return false;
			}

			return true;
		}

		return false;
	}

	private void NotifyBeHit(bool isSpecial)
	{
		if (OnBeHit != null)
		{
			OnBeHit(this, isSpecial);
		}
	}

	public void InitFriend()
	{
		s_friend = this;
		this.InitAnimator();
		// Sets the animator's isFriend flag and marks the controller as a player, so the
		// isPlayer-gated revive, cover and prestige callbacks also fire for the friend, then
		// starts the jump-out.
		this.m_animator.SetBool("isFriend", true);
		isFriend = true;
		this.isPlayer = true;

		this.FriendJumpOut();
	}

	public void FriendJumpOut()
	{
		this.PlayAnim("friendJumpOut");
	}

	public void FriendJumpIn()
	{
		if (!this.m_animator.GetBool("isFriend"))
		{
			this.m_animator.SetBool("isFriend", true);
		}
		this.PlayAnim("friendJumpIn");
	}

	/// <summary>
	/// Does nothing until some controller has run InitFriend.
	/// </summary>
	public static void TriggerFriendAssist()
	{
		if (s_friend != null)
		{
			s_friend.FriendJumpIn();
		}
	}

	private void JumpOutComplete()
	{
		if (OnJumpOutComplete != null)
		{
			OnJumpOutComplete(isFriend);
		}
	}

	public void TriggerKilled(AttackDirection direction)
	{
		PlayAnim(GetKilledAnimNameByDirection(direction));
	}

	public bool IsPlayingVictory()
	{
		// Requires the exact state "victoryChampion" and no transition in progress.
		return m_animator.GetCurrentAnimatorStateInfo(0).IsName("victoryChampion") && !m_animator.IsInTransition(0);
	}

    private void OnSpecialComplete()
    {
		if (OnSpecialAnimComplete != null)
		{
            // Passes isPlayer, which InitFriend also sets to true for the friend.
            OnSpecialAnimComplete(isPlayer);
		}
    }
}
