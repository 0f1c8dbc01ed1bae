using System.Collections.Generic;

// The host (VJ) of a VJ room with their profile and top donors, as the room server sends them.
public class VJPlayerData {
	public int room_id;
	public string title;
	public int mode;
	public int current_view;
	public int sum_vj_view;
	public int current_like;
	public int current_follow;
	public List<TopDonateBO> donateBOList;
	public int uid;
	public string name;
	public string pic_url;
	public int vj_current_chip;
	public int vj_current_diamond;
	public int currentChip;
	public int highest_wallet;
	public int current_diamond;
	public int level;
	public int currentExp;
	public int sum_vj_like;
	public int sum_vj_follow;
	public ItemBO charm_equip;
	public ItemBO chip_equip;
	public bool isFollowing;
	public ItemBO seat_equip;
	public ItemBO special_label_equip;
}
