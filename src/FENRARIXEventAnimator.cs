// Names for the states of an AnimatorEvent.
public static class FENRARIXEventAnimator {
	public static class State {
		// At rest: reset and not yet shown.
		public const AnimatorEvent.ANIMATION PAUSED = AnimatorEvent.ANIMATION.IDLE;
	}
}
