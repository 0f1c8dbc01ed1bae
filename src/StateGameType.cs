// The phase of a table; StateGame.GetTableType maps the server codes.
public enum StateGameType {
	WAIT_PLAYER,
	WAIT_GAME_START,
	INIT_GAME_START,
	WAIT_PLAYER_BET,
	GAME_READY,
	GAME_DEAL_CARD,
	WAIT_PLAYER_CALL_CARD,
	GAME_RESULT,
	END,
	WAIT_VJ_SUMMARY,
	SHOW_VJ_SUMMARY_TOTAL
}
