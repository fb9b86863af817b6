// Replacement for the NGUI UI kit's Localization, written from its callers in src/; not NGUI's code.
// Only the chosen language is kept (CustomLocalization sets it); there are no string tables.

public static class Localization
{
	public static string language { get; set; } = "English";
}
