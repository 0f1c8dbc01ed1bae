namespace FENRARIXCommonLibrary20 {
	// A feature switch of the game; GameManager only keeps the list.
	public class FeaturesBO {
	}
}
