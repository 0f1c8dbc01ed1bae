/*
 * Builds an achievement entry from an AchievementBO: icon and title, reward name and sprite,
 * target, and the player's current progress read from GameManager.Me. The constructor maps the
 * reward_type and property strings onto RewardType and AchievementType. It then caps progress at
 * the target and sets the finished and claimed flags. RefreshData later repeats only the progress,
 * cap and claim steps, using the stored achievementType and id. Both methods read the same player
 * counters, so a new property needs a case in both switches.
 */
using UnityEngine;

public class AchievementData {

	//Achievement Data
	public int id;
	public Sprite icon;
	public string title;

	//Reward Data
	public RewardType rewardType;
	public int rewardID;
	public int rewardQty;
	public string rewardName;
	public Sprite rewardSprite;

	//Achievement Progress
	public int progress;
	public int progressMax;
	/// <summary>
	/// Reciprocal of the target, set once in the constructor; e.g. a target of 20 gives 0.05, and
	/// multiplying progress by it gives the completed fraction.
	/// </summary>
	public float progressMaxInverse;
	/// <summary>
	/// Set to true only when progress reaches the target; nothing in this class sets it back to
	/// false.
	/// </summary>
	public bool isFinish;
	/// <summary>
	/// True when the player's achievements list holds an entry with this id.
	/// </summary>
	public bool isClaim;

	//Achievement Type
	public AchievementType achievementType;
	
	public AchievementData(AchievementBO _achievementBO) {
		// GameManager supplies both the shop list used for item rewards and the player (Me) whose
		// counters and claimed list are read below.
		GameManager game = GameManager.GetInstance ();
		
		id = _achievementBO.id;
		icon = AssetGameManager.GetInstance().GetAssetAchievementIcon (_achievementBO.assetName);
		title = _achievementBO.title;

		// A reward string other than CHIP, GOLD or ITEM matches no case, so rewardType keeps its
		// default value and rewardName and rewardSprite stay null.
		switch (_achievementBO.reward_type) {
			case "CHIP":
				rewardType = RewardType.CHIP;
				rewardName = "Chips";
				rewardSprite = UI_Page<UIAchievement>.instance.chip_icon;
				break;
			case "GOLD":
				rewardType = RewardType.GOLD;
				rewardName = "Diamons";
				rewardSprite = UI_Page<UIAchievement>.instance.gold_icon;
				break;
			case "ITEM":
				rewardType = RewardType.ITEM;
				rewardID = _achievementBO.item_id;
				
				// Linear search of the shop for the reward's item_id; the first match supplies the
				// name and icon, and with no match both stay null.
				for(int i = 0;i < game.Shop.Count;i++) {
					if(game.Shop[i].item_id == _achievementBO.item_id) {
						rewardName = game.Shop[i].name;
						rewardSprite = AssetGameManager.Instance.GetAssetSpriteItemIcon(game.Shop[i].asset_name);
						break;
					}
				}
				break;
		}
		
		rewardQty = _achievementBO.reward_quantity;
		progressMax = _achievementBO.target;
		// Float division; e.g. a target of 4 gives 0.25.
		progressMaxInverse = 1f / _achievementBO.target;

		// Each property string selects both the achievement type and the matching player counter;
		// an unmatched string leaves progress at 0 and achievementType at its default.
		switch (_achievementBO.property) {
			case "win_with_p9":
				achievementType = AchievementType.Win_with_p9;
				progress = game.Me.sum_pok9;
				break;
			case "win_with_p8":
				achievementType = AchievementType.Win_with_p8;
				progress = game.Me.sum_pok8;
				break;
			case "win_with_3kind":
				achievementType = AchievementType.win_with_3kind;
				progress = game.Me.sum_kind;
				break;
			case "win_with_yelow":
				achievementType = AchievementType.win_with_yellow;
				progress = game.Me.sum_royal;
				break;
			case "win_with_straight":
				achievementType = AchievementType.win_with_straight;
				progress = game.Me.sum_straight;
				break;
			case "win_with_straight_flush":
				achievementType = AchievementType.win_with_straight_flush;
				progress = game.Me.sum_straight_flush;
				break;
			case "level":
				achievementType = AchievementType.level;
				progress = game.Me.level;
				break;
			case "total_game":
				achievementType = AchievementType.total_game;
				progress = game.Me.total_game;
				break;
			case "total_win":
				achievementType = AchievementType.total_win;
				progress = game.Me.total_win;
				break;
			case "total_dealer":
				achievementType = AchievementType.total_dealer;
				progress = game.Me.total_dealer;
				break;
			case "total_game_vj":
				achievementType = AchievementType.total_game_vj;
				progress = game.Me.total_game_vj;
				break;
			case "total_win_vj":
				achievementType = AchievementType.total_win_vj;
				progress = game.Me.total_win_vj;
				break;
		}

		// Clamps a counter that is past the target so the entry shows as full; e.g. a target of 10
		// and 13 wins gives progress 10 and isFinish true.
		if (progress >= progressMax) {
			progress = progressMax;
			isFinish = true;
		}

		// Any matching id marks the entry as claimed; duplicate entries only set the same flag
		// again.
		for(int j=0;j<game.Me.achievements.Count;j++) {
			if (_achievementBO.id == game.Me.achievements[j].id) {
				isClaim = true;
			}
		}
	}

	/// <summary>
	/// Re-reads the counter for the stored achievementType from GameManager.Instance, then applies
	/// the same clamp and claim check as the constructor; the reward fields and the target are not
	/// recalculated.
	/// </summary>
	public void RefreshData() {
		switch (achievementType) {
		case AchievementType.Win_with_p9:
			progress = GameManager.Instance.Me.sum_pok9;
			break;
		case AchievementType.Win_with_p8:
			progress = GameManager.Instance.Me.sum_pok8;
			break;
		case AchievementType.win_with_3kind:
			progress = GameManager.Instance.Me.sum_kind;
			break;
		case AchievementType.win_with_yellow:
			progress = GameManager.Instance.Me.sum_royal;
			break;
		case AchievementType.win_with_straight:
			progress = GameManager.Instance.Me.sum_straight;
			break;
		case AchievementType.win_with_straight_flush:
			progress = GameManager.Instance.Me.sum_straight_flush;
			break;
		case AchievementType.level:
			progress = GameManager.Instance.Me.level;
			break;
		case AchievementType.total_game:
			progress = GameManager.Instance.Me.total_game;
			break;
		case AchievementType.total_win:
			progress = GameManager.Instance.Me.total_win;
			break;
		case AchievementType.total_dealer:
			progress = GameManager.Instance.Me.total_dealer;
			break;	
		case AchievementType.total_game_vj:
			progress = GameManager.Instance.Me.total_game_vj;
			break;
		case AchievementType.total_win_vj:
			progress = GameManager.Instance.Me.total_win_vj;
			break;
		}
		
		if (progress >= progressMax) {
			progress = progressMax;
			isFinish = true;
		}
		
		for(int j=0;j<GameManager.Instance.Me.achievements.Count;j++) {
			if (id == GameManager.Instance.Me.achievements[j].id) {
				isClaim = true;
			}
		}
	}
}

/// <summary>
/// Each member pairs with one property string in the AchievementData constructor and with one
/// counter on the player.
/// </summary>
public enum AchievementType {
	Win_with_p9,
	Win_with_p8,
	win_with_3kind,
	win_with_yellow,
	win_with_straight,
	win_with_straight_flush,
	level,
	total_game,
	total_win,
	total_dealer,
	total_game_vj,
	total_win_vj
}
