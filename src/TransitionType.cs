/// <summary>
/// Selects the direction a scene transition fades; both scene changers set FadeOut before loading.
/// </summary>
public enum TransitionType
{
	FadeIn = 0,
	FadeOut = 1,
}
