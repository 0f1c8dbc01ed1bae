/*
 * Holds one VJ room's fields as public data with no behaviour of its own. donateBOs has no
 * initializer, so it stays null until something assigns it, unlike the lists in RoomBO and
 * VJRoomGroupBO; check it before use.
 */
using System.Collections.Generic;

// A VJ room with its counters and status; is_* members are 0 or 1.
public class VJRoomBO {
	public int room_id;
	/// <summary>
	/// Kept as received text; nothing here parses it into a date.
	/// </summary>
	public string create_time;
	public int vj_uid;
	public string room_pic;
	public string title;
	public int min_bet_chip;
	public int max_bet_chip;
	public int current_room_view;
	public int current_room_like;
	public int room_play_condition;
	public int room_watch_condition;
	public int is_room_close;
	public int vj_current_chip;
	public int vj_current_diamond;
	public int sum_vj_view;
	public int sum_vj_follow;
	public int sum_vj_like;
	public int room_vj_view;
	public int room_vj_like;
	public int room_vj_follow;
	public int room_vj_gift_total;
	public int room_vj_gift_count;
	public int mode;
	public int current_room_follow;
	public int current_queue;
	public int is_open_queue;
	public List<TopDonateBO> donateBOs;
	public int is_start_game;
	public int is_auto_summary;
	public int is_vj_terminate_room;
	public int vote_progress;
}
