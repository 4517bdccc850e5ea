/// <summary>
/// A static particle switch, on at start, kept across scene loads.
/// </summary>
public class paraGlobal {
	public static bool EnableParticle = true;
}
