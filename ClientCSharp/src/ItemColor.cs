/*
 * Static display colors for item rarity and enhancement tiers, each built from 0–255 RGB values
 * divided by 255 into Unity's 0–1 range.
 */
using UnityEngine;

public class ItemColor {
	public static Color Normal     = new Color(103f / 255f, 245f / 255f, 239f / 255f);
	public static Color Special    = new Color(156f / 255f, 232f / 255f, 128f / 255f);
	public static Color Set        = new Color(255f / 255f, 229f / 255f, 114f / 255f);
  public static Color Epic       = new Color(156f / 255f, 122f / 255f, 255f / 255f);

	public static Color Enhance    = new Color(59f / 255f, 165f / 255f, 255f / 255f);
	public static Color EnhanceSet = new Color(255f / 255f, 142f / 255f, 36f / 255f);
}
