// Stand-in for DOTween's EaseManager (DG.Tweening.Core.Easing): the usual formulas for the eases the game names.
namespace DG.Tweening.Core.Easing {
	public static class EaseManager {
		/// <summary>
		/// This stub ignores customEase and period, which DOTween uses for custom and elastic
		/// eases.
		/// </summary>
		public static float Evaluate(Ease easeType, EaseFunction customEase, float time, float duration, float overshootOrAmplitude, float period) {
			switch (easeType) {
			case Ease.Linear:
				return time / duration;
			case Ease.InQuad:
				return (time /= duration) * time;
			case Ease.InOutQuad:
				if ((time /= duration * 0.5f) < 1) return 0.5f * time * time;
				return -0.5f * ((--time) * (time - 2) - 1);
			case Ease.InBack:
				return (time /= duration) * time * ((overshootOrAmplitude + 1) * time - overshootOrAmplitude);
			case Ease.OutBack:
				return (time = time / duration - 1) * time * ((overshootOrAmplitude + 1) * time + overshootOrAmplitude) + 1;
			default:
				return -(time /= duration) * (time - 2);
			}
		}
	}
}
