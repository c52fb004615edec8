/*
 * Defines a large table of named, fully opaque colours as static fields on one class. Each field
 * is built from four bytes in red, green, blue, alpha order and stored as a floating-point Color,
 * so every channel lands in the 0 to 1 range. Callers read a field such as Colors.Coral wherever a
 * Color is expected. Nothing here computes, looks up or changes anything at run time. All fields
 * are created together by the type's static initialization the first time the class is touched.
 * Each initializer uses only literal bytes and passes 255 as the alpha byte, so no field depends
 * on another and every stored Color has an alpha of exactly 1.
 */
using UnityEngine;

/// <summary>
/// Static, so it cannot be instantiated or subclassed; it only groups the fields. They are static
/// readonly rather than const because C# cannot treat a Color struct as a compile-time constant, so
/// these values cannot appear in switch case labels, attribute arguments or optional-parameter
/// defaults. Color is a value type, so reading a field hands back a copy. Changing that copy's r,
/// g, b or a leaves the table untouched, while assigning to a member such as Colors.Red.r directly
/// is rejected by the compiler because the field is readonly.
/// </summary>
public static class Colors
{
	/// <summary>
	/// The Color32 constructor takes four bytes, and the implicit conversion to Color divides each
	/// by 255. Traced here: red 0 becomes 0, green 72 becomes about 0.2824, blue 186 becomes about
	/// 0.7294 and alpha 255 becomes exactly 1. Written as an HTML-style hex string, the same bytes
	/// are #0048BA (0 is 00, 72 is 48, 186 is BA). That is the form ColorUtility.TryParseHtmlString
	/// accepts if a value like this must come from text instead of code.
	/// </summary>
	public static readonly Color AbsoluteZero = new Color32(0, 72, 186, 255);
	/// <summary>
	/// The literal arguments are int constants that C# narrows to byte only because each lies in
	/// 0..255. A value such as 256 or -1 in any position would fail to compile, so the compiler
	/// guarantees every channel in this table is in range. Traced: 76, 47 and 39 become about
	/// 0.2980, 0.1843 and 0.1529.
	/// </summary>
	public static readonly Color Acajou = new Color32(76, 47, 39, 255);
	public static readonly Color AcidGreen = new Color32(176, 191, 26, 255);
	public static readonly Color Aero = new Color32(124, 185, 232, 255);
	/// <summary>
	/// A byte of 255 maps to exactly 1.0 and a byte of 0 to exactly 0.0. Values in between fall on
	/// steps of 1/255, about 0.00392, so no field here can hold 0.5 exactly: 127 gives about 0.4980
	/// and 128 about 0.5020. Here green is exactly 1.0, while 201 and 229 give about 0.7882 and
	/// 0.8980.
	/// </summary>
	public static readonly Color AeroBlue = new Color32(201, 255, 229, 255);
	public static readonly Color AfricanViolet = new Color32(178, 132, 190, 255);
	public static readonly Color AirForceBlueRAF = new Color32(93, 138, 168, 255);
	public static readonly Color AirForceBlueUSAF = new Color32(0, 48, 143, 255);
	public static readonly Color AirSuperiorityBlue = new Color32(114, 160, 193, 255);
	public static readonly Color AlabamaCrimson = new Color32(175, 48, 42, 255);
	/// <summary>
	/// Near-white entries differ from pure white by only a few bytes per channel, which is small
	/// once converted. Here 242, 240 and 230 give about 0.9490, 0.9412 and 0.9020. Next to White
	/// (1, 1, 1) the largest gap is about 0.098, in blue.
	/// </summary>
	public static readonly Color Alabaster = new Color32(242, 240, 230, 255);
	/// <summary>
	/// All three channels are high and blue is at its maximum, so the converted value is about
	/// (0.9412, 0.9725, 1, 1). Passing it through Color.RGBToHSV gives a value (brightness) of
	/// exactly 1, because the largest channel is 255. The saturation is only (255 - 240) / 255,
	/// about 0.0588.
	/// </summary>
	public static readonly Color AliceBlue = new Color32(240, 248, 255, 255);
	public static readonly Color AlienArmpit = new Color32(132, 222, 2, 255);
	public static readonly Color AlizarinCrimson = new Color32(227, 38, 54, 255);
	public static readonly Color AlloyOrange = new Color32(196, 98, 16, 255);
	public static readonly Color Almond = new Color32(239, 222, 205, 255);
	public static readonly Color Amaranth = new Color32(229, 43, 80, 255);
	/// <summary>
	/// Neighbouring fields that share a leading word are independent values, not shades derived
	/// from a common base. AmaranthDeepPurple (159, 43, 104) and AmaranthPurple below (171, 39, 79)
	/// are each typed out in full, so editing one byte of one entry never moves any other entry.
	/// </summary>
	public static readonly Color AmaranthDeepPurple = new Color32(159, 43, 104, 255);
	public static readonly Color AmaranthPink = new Color32(241, 156, 187, 255);
	public static readonly Color AmaranthPurple = new Color32(171, 39, 79, 255);
	public static readonly Color AmaranthRed = new Color32(211, 33, 45, 255);
	public static readonly Color Amazon = new Color32(59, 122, 87, 255);
	public static readonly Color Amazonite = new Color32(0, 196, 176, 255);
	/// <summary>
	/// 255, 191 and 0 become 1, about 0.7490 and 0. The entry on the next line keeps red and blue
	/// but lowers green to 126 (about 0.4941). The two are separate fields that share no
	/// computation.
	/// </summary>
	public static readonly Color Amber = new Color32(255, 191, 0, 255);
	public static readonly Color AmberSAEECE = new Color32(255, 126, 0, 255);
	public static readonly Color AmericanBlue = new Color32(59, 59, 109, 255);
	public static readonly Color AmericanBrown = new Color32(128, 64, 64, 255);
	public static readonly Color AmericanGold = new Color32(211, 175, 55, 255);
	public static readonly Color AmericanGreen = new Color32(52, 179, 52, 255);
	public static readonly Color AmericanOrange = new Color32(255, 139, 0, 255);
	public static readonly Color AmericanPink = new Color32(255, 152, 153, 255);
	public static readonly Color AmericanPurple = new Color32(67, 28, 83, 255);
	public static readonly Color AmericanRed = new Color32(179, 33, 52, 255);
	public static readonly Color AmericanRose = new Color32(255, 3, 62, 255);
	/// <summary>
	/// Equal bytes in all three channels give a neutral grey; 207 becomes about 0.8118 in each.
	/// Color.grayscale weights the channels 0.299, 0.587 and 0.114, and those weights sum to 1. For
	/// any equal-channel entry like this one it therefore returns the channel value itself, about
	/// 0.8118.
	/// </summary>
	public static readonly Color AmericanSilver = new Color32(207, 207, 207, 255);
	public static readonly Color AmericanViolet = new Color32(85, 27, 140, 255);
	public static readonly Color AmericanYellow = new Color32(242, 180, 0, 255);
	/// <summary>
	/// Bytes that are multiples of 51 convert to tenths, because 255 is 5 × 51. Here 153, 102 and
	/// 204 become the floats nearest 0.6, 0.4 and 0.8. The other multiples behave the same way: 51
	/// gives 0.2 and 255 gives 1.0.
	/// </summary>
	public static readonly Color Amethyst = new Color32(153, 102, 204, 255);
	public static readonly Color AndroidGreen = new Color32(164, 198, 57, 255);
	/// <summary>
	/// 242, 243 and 244 step by one byte per channel, so the converted channels differ by only
	/// about 0.0039 each (about 0.9490, 0.9529 and 0.9569). On screen this is effectively a neutral
	/// near-white, but it is not equal to any equal-channel grey in the table.
	/// </summary>
	public static readonly Color AntiFlashWhite = new Color32(242, 243, 244, 255);
	public static readonly Color AntiqueBrass = new Color32(205, 149, 117, 255);
	public static readonly Color AntiqueBronze = new Color32(102, 93, 30, 255);
	public static readonly Color AntiqueFuchsia = new Color32(145, 92, 131, 255);
	public static readonly Color AntiqueRuby = new Color32(132, 27, 45, 255);
	public static readonly Color AntiqueWhite = new Color32(250, 235, 215, 255);
	/// <summary>
	/// The bytes (0, 128, 0) give about (0, 0.5020, 0, 1). The Green field further down is a
	/// separate entry with bytes (0, 128, 1), so the two differ only in blue, by 1/255 (about
	/// 0.0039). Reading one when the other was meant still compiles and looks almost the same.
	/// </summary>
	public static readonly Color AoEnglish = new Color32(0, 128, 0, 255);
	public static readonly Color Apple = new Color32(102, 180, 71, 255);
	public static readonly Color AppleGreen = new Color32(141, 182, 0, 255);
	public static readonly Color Apricot = new Color32(251, 206, 177, 255);
	/// <summary>
	/// Converts to (0, 1, 1, 1), the same channel values as Unity's built-in Color.cyan.
	/// Color.RGBToHSV on it gives a hue of 0.5, halfway round the hue circle, because green and
	/// blue are tied at the maximum and red is 0.
	/// </summary>
	public static readonly Color Aqua = new Color32(0, 255, 255, 255);
	public static readonly Color Aquamarine = new Color32(127, 255, 212, 255);
	public static readonly Color ArcticLime = new Color32(208, 255, 20, 255);
	public static readonly Color ArmyGreen = new Color32(75, 83, 32, 255);
	public static readonly Color Arsenic = new Color32(59, 68, 75, 255);
	public static readonly Color Artichoke = new Color32(143, 151, 121, 255);
	public static readonly Color ArylideYellow = new Color32(233, 214, 107, 255);
	public static readonly Color AshGray = new Color32(178, 190, 181, 255);
	public static readonly Color Asparagus = new Color32(135, 169, 107, 255);
	public static readonly Color AteneoBlue = new Color32(0, 58, 108, 255);
	public static readonly Color AtomicTangerine = new Color32(255, 153, 102, 255);
	/// <summary>
	/// 165, 42 and 42 become about 0.6471, 0.1647 and 0.1647. Green and blue are equal, so
	/// Color.RGBToHSV places the hue at exactly 0, the same hue as pure red, with saturation (165 -
	/// 42) / 165, about 0.7455.
	/// </summary>
	public static readonly Color Auburn = new Color32(165, 42, 42, 255);
	public static readonly Color Aureolin = new Color32(253, 238, 0, 255);
	public static readonly Color Aurometalsaurus = new Color32(110, 127, 128, 255);
	public static readonly Color Avocado = new Color32(86, 130, 3, 255);
	public static readonly Color Awesome = new Color32(255, 32, 82, 255);
	public static readonly Color Axolotl = new Color32(99, 119, 91, 255);
	public static readonly Color AztecGold = new Color32(195, 153, 83, 255);
	/// <summary>
	/// A red byte of 0, a green of 127 and a blue of 255 give about (0, 0.4980, 1, 1). The next
	/// field uses the same leading word but is near-white (240, 255, 255). Similar names in this
	/// table say nothing about how close two values are.
	/// </summary>
	public static readonly Color Azure = new Color32(0, 127, 255, 255);
	public static readonly Color AzureWebColor = new Color32(240, 255, 255, 255);
	public static readonly Color AzureishWhite = new Color32(219, 233, 244, 255);
	public static readonly Color BabyBlue = new Color32(137, 207, 240, 255);
	public static readonly Color BabyBlueEyes = new Color32(161, 202, 241, 255);
	public static readonly Color BabyPink = new Color32(244, 194, 194, 255);
	/// <summary>
	/// 254, 254 and 250 give about (0.9961, 0.9961, 0.9804, 1). Those are one and five byte-steps
	/// below White in each channel, so on most displays it is hard to tell them apart.
	/// </summary>
	public static readonly Color BabyPowder = new Color32(254, 254, 250, 255);
	public static readonly Color BakerMillerPink = new Color32(255, 145, 175, 255);
	public static readonly Color BallBlue = new Color32(33, 171, 205, 255);
	public static readonly Color BananaMania = new Color32(250, 231, 181, 255);
	public static readonly Color BananaYellow = new Color32(255, 225, 53, 255);
	public static readonly Color BangladeshGreen = new Color32(0, 106, 78, 255);
	public static readonly Color BarbiePink = new Color32(224, 33, 138, 255);
	public static readonly Color BarnRed = new Color32(124, 10, 2, 255);
	public static readonly Color BatteryChargedBlue = new Color32(29, 172, 214, 255);
	/// <summary>
	/// The channels are not quite equal, so Color.grayscale is not simply one channel. Traced:
	/// 0.299 × 132 + 0.587 × 132 + 0.114 × 130 = 131.772 on the byte scale, and 131.772 / 255 is
	/// about 0.5168, a little under the 0.5176 that 132 alone gives.
	/// </summary>
	public static readonly Color BattleshipGrey = new Color32(132, 132, 130, 255);
	public static readonly Color Bazaar = new Color32(152, 119, 123, 255);
	public static readonly Color BeauBlue = new Color32(188, 212, 230, 255);
	public static readonly Color Beaver = new Color32(159, 129, 112, 255);
	public static readonly Color Begonia = new Color32(250, 110, 121, 255);
	public static readonly Color Beige = new Color32(245, 245, 220, 255);
	/// <summary>
	/// The list runs roughly by name but not strictly: this entry sits after Beige. Order has no
	/// run-time effect because no initializer reads another field. It would matter if one field
	/// were ever initialized from another, since static initializers run top to bottom, and a field
	/// read before its own line has run is still default(Color), with all four channels 0.
	/// </summary>
	public static readonly Color BdazzledBlue = new Color32(46, 88, 148, 255);
	public static readonly Color BigDipORuby = new Color32(156, 37, 66, 255);
	public static readonly Color BigFootFeet = new Color32(232, 142, 90, 255);
	public static readonly Color Bisque = new Color32(255, 228, 196, 255);
	public static readonly Color Bistre = new Color32(61, 43, 31, 255);
	public static readonly Color BistreBrown = new Color32(150, 113, 23, 255);
	public static readonly Color BitterLemon = new Color32(202, 224, 13, 255);
	public static readonly Color BitterLime = new Color32(191, 255, 0, 255);
	public static readonly Color Bittersweet = new Color32(254, 111, 94, 255);
	public static readonly Color BittersweetShimmer = new Color32(191, 79, 81, 255);
	/// <summary>
	/// Converts to (0, 0, 0, 1), the same as Unity's Color.black. It is not the same as
	/// default(Color), which is (0, 0, 0, 0) and therefore fully transparent. Code that checks for
	/// "no colour set" by comparing against default will not match this field.
	/// </summary>
	public static readonly Color Black = new Color32(0, 0, 0, 255);
	public static readonly Color BlackBean = new Color32(61, 12, 2, 255);
	public static readonly Color BlackChocolate = new Color32(27, 24, 17, 255);
	public static readonly Color BlackCoffee = new Color32(59, 47, 47, 255);
	public static readonly Color BlackCoral = new Color32(84, 98, 111, 255);
	public static readonly Color BlackLeatherJacket = new Color32(37, 53, 41, 255);
	public static readonly Color BlackOlive = new Color32(59, 60, 54, 255);
	public static readonly Color Blackberry = new Color32(143, 89, 115, 255);
	public static readonly Color BlackShadows = new Color32(191, 175, 178, 255);
	public static readonly Color BlanchedAlmond = new Color32(255, 235, 205, 255);
	public static readonly Color BlastOffBronze = new Color32(165, 113, 100, 255);
	public static readonly Color BleuDeFrance = new Color32(49, 140, 231, 255);
	public static readonly Color BlizzardBlue = new Color32(172, 229, 238, 255);
	public static readonly Color Blond = new Color32(250, 240, 190, 255);
	public static readonly Color BloodOrange = new Color32(210, 0, 27, 255);
	public static readonly Color BloodRed = new Color32(102, 0, 0, 255);
	/// <summary>
	/// Converts to (0, 0, 1, 1), matching Unity's Color.blue. Color.grayscale on it is 0.114, the
	/// smallest of the three channel weights, which is why pure blue reads as the darkest of the
	/// three primaries in that measure.
	/// </summary>
	public static readonly Color Blue = new Color32(0, 0, 255, 255);
	public static readonly Color BlueCrayola = new Color32(31, 117, 254, 255);
	public static readonly Color BlueMunsell = new Color32(0, 147, 175, 255);
	public static readonly Color BlueNCS = new Color32(0, 135, 189, 255);
	public static readonly Color BluePantone = new Color32(0, 24, 168, 255);
	public static readonly Color BluePigment = new Color32(51, 51, 153, 255);
	/// <summary>
	/// Channel values just inside the range stay distinct from the extremes: 2, 71 and 254 become
	/// about 0.0078, 0.2784 and 0.9961. Blue is therefore one byte-step below 1.0, and red two
	/// steps above 0.
	/// </summary>
	public static readonly Color BlueRYB = new Color32(2, 71, 254, 255);
	public static readonly Color BlueBell = new Color32(162, 162, 208, 255);
	public static readonly Color BlueBolt = new Color32(0, 185, 251, 255);
	public static readonly Color BlueGray = new Color32(102, 153, 204, 255);
	public static readonly Color BlueGreen = new Color32(13, 152, 186, 255);
	public static readonly Color BlueJeans = new Color32(93, 173, 236, 255);
	public static readonly Color BlueMagentaViolet = new Color32(85, 53, 146, 255);
	public static readonly Color BlueSapphire = new Color32(18, 97, 128, 255);
	public static readonly Color BlueViolet = new Color32(138, 43, 226, 255);
	public static readonly Color BlueYonder = new Color32(80, 114, 167, 255);
	public static readonly Color Blueberry = new Color32(79, 134, 247, 255);
	/// <summary>
	/// With red and green tied at 28 and blue at 240, Color.RGBToHSV puts the hue at exactly 2/3
	/// (pure blue), with saturation (240 - 28) / 240, about 0.8833, and value 240 / 255, about
	/// 0.9412.
	/// </summary>
	public static readonly Color Bluebonnet = new Color32(28, 28, 240, 255);
	public static readonly Color Blush = new Color32(222, 93, 131, 255);
	public static readonly Color Bole = new Color32(121, 68, 59, 255);
	public static readonly Color BondiBlue = new Color32(0, 149, 182, 255);
	public static readonly Color Bone = new Color32(227, 218, 201, 255);
	public static readonly Color BoogerBuster = new Color32(221, 226, 106, 255);
	public static readonly Color BostonUniversityRed = new Color32(204, 0, 0, 255);
	public static readonly Color Boysenberry = new Color32(135, 50, 96, 255);
	public static readonly Color BrandeisBlue = new Color32(0, 112, 255, 255);
	public static readonly Color Brass = new Color32(181, 166, 66, 255);
	public static readonly Color BrickRed = new Color32(203, 65, 84, 255);
	public static readonly Color BrightGray = new Color32(235, 236, 240, 255);
	public static readonly Color BrightGreen = new Color32(102, 255, 0, 255);
	public static readonly Color BrightLavender = new Color32(191, 148, 228, 255);
	public static readonly Color BrightLilac = new Color32(216, 145, 239, 255);
	public static readonly Color BrightMaroon = new Color32(195, 33, 72, 255);
	public static readonly Color BrightNavyBlue = new Color32(25, 116, 210, 255);
	public static readonly Color BrightPink = new Color32(255, 0, 127, 255);
	public static readonly Color BrightTurquoise = new Color32(8, 232, 222, 255);
	public static readonly Color BrightUbe = new Color32(209, 159, 232, 255);
	public static readonly Color BrightYellowCrayola = new Color32(255, 170, 29, 255);
	public static readonly Color BrilliantAzure = new Color32(51, 153, 255, 255);
	public static readonly Color BrilliantLavender = new Color32(244, 187, 255, 255);
	public static readonly Color BrilliantRose = new Color32(255, 85, 163, 255);
	public static readonly Color BrinkPink = new Color32(251, 96, 127, 255);
	public static readonly Color BritishRacingGreen = new Color32(0, 66, 37, 255);
	public static readonly Color Bronze = new Color32(136, 84, 11, 255);
	/// <summary>
	/// A trailing 2 only makes a second, separate field name. Bronze2 holds (205, 127, 50), about
	/// (0.8039, 0.4980, 0.1961), and shares no byte with Bronze (136, 84, 11) on the line above.
	/// Neither is derived from the other.
	/// </summary>
	public static readonly Color Bronze2 = new Color32(205, 127, 50, 255);
	public static readonly Color BronzeMetallic = new Color32(176, 140, 86, 255);
	public static readonly Color BronzeYellow = new Color32(115, 112, 0, 255);
	/// <summary>
	/// 153 and 51 are multiples of 51, so this converts to the floats nearest (0.6, 0.2, 0, 1). As
	/// hex it is #993300.
	/// </summary>
	public static readonly Color Brown = new Color32(153, 51, 0, 255);
	public static readonly Color BrownCrayola = new Color32(175, 89, 62, 255);
	/// <summary>
	/// 150, 75 and 0 give about (0.5882, 0.2941, 0). Green is exactly half of red on the byte
	/// scale, so Color.RGBToHSV gives a hue of (75 - 0) / 150 / 6 = 1/12, about 0.0833.
	/// </summary>
	public static readonly Color BrownTraditional = new Color32(150, 75, 0, 255);
	public static readonly Color BrownNose = new Color32(107, 68, 35, 255);
	public static readonly Color BrownSugar = new Color32(175, 110, 77, 255);
	public static readonly Color BrownChocolate = new Color32(95, 25, 51, 255);
	public static readonly Color BrownCoffee = new Color32(74, 44, 42, 255);
	public static readonly Color BrownYellow = new Color32(204, 153, 102, 255);
	public static readonly Color BrunswickGreen = new Color32(27, 77, 62, 255);
	public static readonly Color BubbleGum = new Color32(255, 193, 204, 255);
	public static readonly Color Bubbles = new Color32(231, 254, 255, 255);
	public static readonly Color BudGreen = new Color32(123, 182, 97, 255);
	public static readonly Color Buff = new Color32(240, 220, 130, 255);
	public static readonly Color BulgarianRose = new Color32(72, 6, 7, 255);
	/// <summary>
	/// 128, 0 and 32 become about 0.5020, 0 and 0.1255. Red is the largest channel and blue exceeds
	/// green, so the hue computed by Color.RGBToHSV wraps just below 1. (0 - 32) / 128 = -0.25,
	/// plus 6 gives 5.75, and / 6 gives about 0.9583.
	/// </summary>
	public static readonly Color Burgundy = new Color32(128, 0, 32, 255);
	public static readonly Color Burlywood = new Color32(222, 184, 135, 255);
	public static readonly Color BurnishedBrown = new Color32(161, 122, 116, 255);
	public static readonly Color BurntOrange = new Color32(204, 85, 0, 255);
	public static readonly Color BurntSienna = new Color32(233, 116, 81, 255);
	public static readonly Color BurntUmber = new Color32(138, 51, 36, 255);
	public static readonly Color ButtonBlue = new Color32(36, 160, 237, 255);
	public static readonly Color Byzantine = new Color32(189, 51, 164, 255);
	public static readonly Color Byzantium = new Color32(112, 41, 99, 255);
	public static readonly Color Cadet = new Color32(83, 104, 114, 255);
	public static readonly Color CadetBlue = new Color32(95, 158, 160, 255);
	public static readonly Color CadetGrey = new Color32(145, 163, 176, 255);
	public static readonly Color CadmiumBlue = new Color32(10, 17, 146, 255);
	public static readonly Color CadmiumGreen = new Color32(0, 107, 60, 255);
	public static readonly Color CadmiumOrange = new Color32(237, 135, 45, 255);
	public static readonly Color CadmiumPurple = new Color32(182, 12, 38, 255);
	public static readonly Color CadmiumRed = new Color32(227, 0, 34, 255);
	public static readonly Color CadmiumYellow = new Color32(255, 246, 0, 255);
	public static readonly Color CadmiumViolet = new Color32(127, 62, 152, 255);
	/// <summary>
	/// C# accepts Unicode letters in identifiers, so this accented name compiles as written. The
	/// source file must be saved and read in an encoding that keeps the accented letter, such as
	/// UTF-8, or the identifier changes and every caller using it stops compiling. Callers must
	/// type the same accented character; the unaccented spelling is a different, undeclared name.
	/// </summary>
	public static readonly Color CaféAuLait = new Color32(166, 123, 91, 255);
	public static readonly Color CaféNoir = new Color32(75, 54, 33, 255);
	public static readonly Color CalPolyPomonaGreen = new Color32(30, 77, 43, 255);
	public static readonly Color Calamansi = new Color32(252, 255, 164, 255);
	public static readonly Color CambridgeBlue = new Color32(163, 193, 173, 255);
	public static readonly Color Camel = new Color32(193, 154, 107, 255);
	public static readonly Color CameoPink = new Color32(239, 187, 204, 255);
	public static readonly Color CamouflageGreen = new Color32(120, 134, 107, 255);
	/// <summary>
	/// Red and green at 255 with blue at 153 give the floats nearest (1, 1, 0.6, 1). Color.RGBToHSV
	/// gives a hue of 1/6 (yellow) and saturation (255 - 153) / 255, the float nearest 0.4.
	/// </summary>
	public static readonly Color Canary = new Color32(255, 255, 153, 255);
	public static readonly Color CanaryYellow = new Color32(255, 239, 0, 255);
	public static readonly Color CandyAppleRed = new Color32(255, 8, 0, 255);
	public static readonly Color CandyPink = new Color32(228, 113, 122, 255);
	public static readonly Color Capri = new Color32(0, 191, 255, 255);
	public static readonly Color CaputMortuum = new Color32(89, 39, 32, 255);
	public static readonly Color Caramel = new Color32(255, 213, 154, 255);
	public static readonly Color Cardinal = new Color32(196, 30, 58, 255);
	public static readonly Color CaribbeanGreen = new Color32(0, 204, 153, 255);
	/// <summary>
	/// 150, 0 and 24 become about 0.5882, 0 and 0.0941. The three entries below that share this
	/// leading word have their own bytes ((215, 0, 64), (235, 76, 66) and (255, 0, 56)), not a
	/// scaled copy of these.
	/// </summary>
	public static readonly Color Carmine = new Color32(150, 0, 24, 255);
	public static readonly Color CarmineMP = new Color32(215, 0, 64, 255);
	public static readonly Color CarminePink = new Color32(235, 76, 66, 255);
	public static readonly Color CarmineRed = new Color32(255, 0, 56, 255);
	public static readonly Color CarnationPink = new Color32(255, 166, 201, 255);
	public static readonly Color Carnelian = new Color32(179, 27, 27, 255);
	public static readonly Color CarolinaBlue = new Color32(86, 160, 211, 255);
	public static readonly Color CarrotOrange = new Color32(237, 145, 33, 255);
	public static readonly Color CastletonGreen = new Color32(0, 86, 63, 255);
	public static readonly Color CatalinaBlue = new Color32(6, 42, 120, 255);
	public static readonly Color Catawba = new Color32(112, 54, 66, 255);
	public static readonly Color CedarChest = new Color32(201, 90, 73, 255);
	public static readonly Color Ceil = new Color32(146, 161, 207, 255);
	public static readonly Color Celadon = new Color32(172, 225, 175, 255);
	public static readonly Color CeladonBlue = new Color32(0, 123, 167, 255);
	public static readonly Color CeladonGreen = new Color32(47, 132, 124, 255);
	public static readonly Color Celeste = new Color32(178, 255, 255, 255);
	public static readonly Color CelestialBlue = new Color32(73, 151, 208, 255);
	public static readonly Color Cerise = new Color32(222, 49, 99, 255);
	public static readonly Color CerisePink = new Color32(236, 59, 131, 255);
	public static readonly Color CeruleanBlue = new Color32(42, 82, 190, 255);
	public static readonly Color CeruleanFrost = new Color32(109, 155, 195, 255);
	public static readonly Color CGBlue = new Color32(0, 122, 165, 255);
	public static readonly Color CGRed = new Color32(224, 60, 49, 255);
	public static readonly Color Chamoisee = new Color32(160, 120, 90, 255);
	public static readonly Color Champagne = new Color32(247, 231, 206, 255);
	public static readonly Color ChampagnePink = new Color32(241, 221, 207, 255);
	public static readonly Color Charcoal = new Color32(54, 69, 79, 255);
	public static readonly Color CharlestonGreen = new Color32(35, 43, 43, 255);
	public static readonly Color Charm = new Color32(208, 116, 139, 255);
	public static readonly Color CharmPink = new Color32(230, 143, 172, 255);
	/// <summary>
	/// These two entries share red 223 or 127 and green 255 with blue 0. Converted, this one is
	/// about (0.8745, 1, 0, 1) and the next about (0.4980, 1, 0, 1). Only the red channel separates
	/// them.
	/// </summary>
	public static readonly Color ChartreuseTraditional = new Color32(223, 255, 0, 255);
	public static readonly Color ChartreuseWeb = new Color32(127, 255, 0, 255);
	public static readonly Color Cheese = new Color32(255, 166, 0, 255);
	public static readonly Color CherryBlossomPink = new Color32(255, 183, 197, 255);
	public static readonly Color Chestnut = new Color32(149, 69, 53, 255);
	public static readonly Color ChinaPink = new Color32(222, 111, 161, 255);
	public static readonly Color ChinaRose = new Color32(168, 81, 110, 255);
	/// <summary>
	/// A very dark neutral: 20 in each channel is about 0.0784. Color.Lerp(Colors.Black,
	/// Colors.White, 0.0784f) would give practically the same value, since every channel of a Lerp
	/// between those two moves by the same t.
	/// </summary>
	public static readonly Color ChineseBlack = new Color32(20, 20, 20, 255);
	public static readonly Color ChineseBlue = new Color32(54, 81, 148, 255);
	public static readonly Color ChineseBronze = new Color32(205, 128, 50, 255);
	public static readonly Color ChineseBrown = new Color32(170, 56, 30, 255);
	public static readonly Color ChineseGreen = new Color32(208, 219, 97, 255);
	public static readonly Color ChineseGold = new Color32(204, 153, 0, 255);
	public static readonly Color ChineseOrange = new Color32(243, 112, 66, 255);
	public static readonly Color ChinesePink = new Color32(222, 112, 161, 255);
	public static readonly Color ChinesePurple = new Color32(114, 11, 152, 255);
	public static readonly Color ChineseRed = new Color32(205, 7, 30, 255);
	/// <summary>
	/// 204 is 4 × 51, so each channel is the float nearest 0.8 and the hex form is #CCCCCC.
	/// Color.grayscale on it returns that same 0.8, because the channel weights add up to 1.
	/// </summary>
	public static readonly Color ChineseSilver = new Color32(204, 204, 204, 255);
	public static readonly Color ChineseViolet = new Color32(133, 96, 136, 255);
	public static readonly Color ChineseWhite = new Color32(226, 229, 222, 255);
	public static readonly Color ChineseYellow = new Color32(255, 178, 0, 255);
	public static readonly Color ChlorophyllGreen = new Color32(74, 255, 0, 255);
	public static readonly Color ChocolateKisses = new Color32(60, 20, 33, 255);
	public static readonly Color ChocolateTraditional = new Color32(123, 63, 0, 255);
	public static readonly Color ChocolateWeb = new Color32(210, 105, 30, 255);
	public static readonly Color ChristmasBlue = new Color32(42, 143, 189, 255);
	public static readonly Color ChristmasBrown = new Color32(93, 43, 44, 255);
	/// <summary>
	/// The numbered Christmas entries are separate fields, each with its own literal bytes. Here
	/// 76, 31 and 2 give about (0.2980, 0.1216, 0.0078), unrelated to ChristmasBrown (93, 43, 44)
	/// on the line above.
	/// </summary>
	public static readonly Color ChristmasBrown2 = new Color32(76, 31, 2, 255);
	public static readonly Color ChristmasGreen = new Color32(60, 141, 13, 255);
	public static readonly Color ChristmasGreen2 = new Color32(0, 117, 2, 255);
	public static readonly Color ChristmasGold = new Color32(202, 169, 6, 255);
	public static readonly Color ChristmasOrange = new Color32(255, 102, 0, 255);
	public static readonly Color ChristmasOrange2 = new Color32(213, 108, 43, 255);
	public static readonly Color ChristmasPink = new Color32(255, 204, 203, 255);
	public static readonly Color ChristmasPink2 = new Color32(227, 66, 133, 255);
	public static readonly Color ChristmasPurple = new Color32(102, 51, 152, 255);
	public static readonly Color ChristmasPurple2 = new Color32(77, 8, 77, 255);
	public static readonly Color ChristmasRed = new Color32(170, 1, 20, 255);
	public static readonly Color ChristmasRed2 = new Color32(176, 27, 46, 255);
	public static readonly Color ChristmasSilver = new Color32(225, 223, 224, 255);
	public static readonly Color ChristmasYellow = new Color32(255, 204, 0, 255);
	/// <summary>
	/// 254, 242 and 0 give about (0.9961, 0.9490, 0, 1). The field above is (255, 204, 0), so the
	/// pair differs mostly in green: 242 - 204 = 38 steps, about 0.149.
	/// </summary>
	public static readonly Color ChristmasYellow2 = new Color32(254, 242, 0, 255);
	public static readonly Color ChromeYellow = new Color32(255, 167, 0, 255);
	public static readonly Color Cinereous = new Color32(152, 129, 123, 255);
	public static readonly Color Cinnabar = new Color32(227, 66, 52, 255);
	public static readonly Color CinnamonSatin = new Color32(205, 96, 126, 255);
	public static readonly Color Citrine = new Color32(228, 208, 10, 255);
	public static readonly Color CitrineBrown = new Color32(147, 55, 9, 255);
	public static readonly Color Citron = new Color32(158, 169, 31, 255);
	public static readonly Color Claret = new Color32(127, 23, 52, 255);
	public static readonly Color ClassicRose = new Color32(251, 204, 231, 255);
	/// <summary>
	/// 0, 71 and 171 give about (0, 0.2784, 0.6706, 1). Color.RGBToHSV places the hue between cyan
	/// and blue: 4 + (0 - 71) / 171 is about 3.5848, and / 6 gives about 0.5975.
	/// </summary>
	public static readonly Color CobaltBlue = new Color32(0, 71, 171, 255);
	public static readonly Color Coconut = new Color32(150, 90, 62, 255);
	public static readonly Color Coffee = new Color32(111, 78, 55, 255);
	public static readonly Color Cola = new Color32(60, 48, 36, 255);
	public static readonly Color ColumbiaBlue = new Color32(196, 216, 226, 255);
	public static readonly Color Conditioner = new Color32(255, 255, 204, 255);
	public static readonly Color CongoPink = new Color32(248, 131, 121, 255);
	public static readonly Color CoolBlack = new Color32(0, 46, 99, 255);
	public static readonly Color CoolGrey = new Color32(140, 146, 172, 255);
	public static readonly Color CookiesAndCream = new Color32(238, 224, 177, 255);
	public static readonly Color Copper = new Color32(184, 115, 51, 255);
	public static readonly Color CopperCrayola = new Color32(218, 138, 103, 255);
	public static readonly Color CopperPenny = new Color32(173, 111, 105, 255);
	public static readonly Color CopperRed = new Color32(203, 109, 81, 255);
	public static readonly Color CopperRose = new Color32(153, 102, 102, 255);
	public static readonly Color Coquelicot = new Color32(255, 56, 0, 255);
	/// <summary>
	/// 255, 127 and 80 give about (1, 0.4980, 0.3137, 1), hex #FF7F50. In Color.RGBToHSV terms the
	/// largest-minus-smallest gap is 175 bytes, so saturation is 175 / 255, about 0.6863. The hue
	/// is (127 - 80) / 175 / 6, about 0.0448.
	/// </summary>
	public static readonly Color Coral = new Color32(255, 127, 80, 255);
	public static readonly Color CoralRed = new Color32(255, 64, 64, 255);
	public static readonly Color CoralReef = new Color32(253, 124, 110, 255);
	public static readonly Color Cordovan = new Color32(137, 63, 69, 255);
	public static readonly Color Corn = new Color32(251, 236, 93, 255);
	public static readonly Color CornflowerBlue = new Color32(100, 149, 237, 255);
	public static readonly Color Cornsilk = new Color32(255, 248, 220, 255);
	public static readonly Color CosmicCobalt = new Color32(46, 45, 136, 255);
	public static readonly Color CosmicLatte = new Color32(255, 248, 231, 255);
	public static readonly Color CoyoteBrown = new Color32(129, 97, 60, 255);
	public static readonly Color CottonCandy = new Color32(255, 188, 217, 255);
	public static readonly Color Cream = new Color32(255, 253, 208, 255);
	/// <summary>
	/// 220, 20 and 60 give about (0.8627, 0.0784, 0.2353, 1). Multiplying a field by a float with
	/// Unity's Color * float operator scales alpha too: Colors.Crimson * 0.5f yields about (0.4314,
	/// 0.0392, 0.1176, 0.5), which is half-transparent rather than just darker.
	/// </summary>
	public static readonly Color Crimson = new Color32(220, 20, 60, 255);
	public static readonly Color CrimsonGlory = new Color32(190, 0, 50, 255);
	public static readonly Color CrimsonRed = new Color32(153, 0, 0, 255);
	/// <summary>
	/// 245 in each channel is about 0.9608. Adding two fields with Color + Color sums all four
	/// channels without clamping. Colors.Cultured + Colors.Cultured gives about (1.9216, 1.9216,
	/// 1.9216, 2), and the alpha of 2 comes from the two opaque inputs.
	/// </summary>
	public static readonly Color Cultured = new Color32(245, 245, 245, 255);
	public static readonly Color CyanAzure = new Color32(78, 130, 180, 255);
	public static readonly Color CyanBlueAzure = new Color32(70, 130, 191, 255);
	public static readonly Color CyanCobaltBlue = new Color32(40, 88, 156, 255);
	public static readonly Color CyanCornflowerBlue = new Color32(24, 139, 194, 255);
	public static readonly Color CyanProcess = new Color32(0, 183, 235, 255);
	public static readonly Color CyberGrape = new Color32(88, 66, 124, 255);
	public static readonly Color CyberYellow = new Color32(255, 211, 0, 255);
	public static readonly Color Cyclamen = new Color32(245, 111, 161, 255);
	public static readonly Color Daffodil = new Color32(255, 255, 49, 255);
	public static readonly Color Dandelion = new Color32(240, 225, 48, 255);
	/// <summary>
	/// 139 converts to about 0.5451, so this blue sits a little above half intensity. The hue from
	/// Color.RGBToHSV is exactly 2/3, the same as Blue, because red and green are both 0. Only
	/// value differs: about 0.5451 against 1.
	/// </summary>
	public static readonly Color DarkBlue = new Color32(0, 0, 139, 255);
	public static readonly Color DarkBlueGray = new Color32(102, 102, 153, 255);
	public static readonly Color DarkBronze = new Color32(128, 74, 0, 255);
	public static readonly Color DarkBrown = new Color32(101, 67, 33, 255);
	public static readonly Color DarkBrownTangelo = new Color32(136, 101, 78, 255);
	public static readonly Color DarkByzantium = new Color32(93, 57, 84, 255);
	public static readonly Color DarkCandyAppleRed = new Color32(164, 0, 0, 255);
	public static readonly Color DarkCerulean = new Color32(8, 69, 126, 255);
	/// <summary>
	/// 51 in each channel is the float nearest 0.2, hex #333333. It is one byte-step darker than
	/// Jet (52, 52, 52), further down the table, which converts to about 0.2039.
	/// </summary>
	public static readonly Color DarkCharcoal = new Color32(51, 51, 51, 255);
	public static readonly Color DarkChestnut = new Color32(152, 105, 96, 255);
	public static readonly Color DarkChocolate = new Color32(73, 2, 6, 255);
	public static readonly Color DarkChocolateHersheys = new Color32(60, 19, 33, 255);
	public static readonly Color DarkCornflowerBlue = new Color32(38, 66, 139, 255);
	public static readonly Color DarkCoral = new Color32(205, 91, 69, 255);
	/// <summary>
	/// 0, 139 and 139 give about (0, 0.5451, 0.5451, 1). Green and blue are tied, so Color.RGBToHSV
	/// puts the hue at 0.5, the same hue as Aqua; only the value differs (about 0.5451 against 1).
	/// </summary>
	public static readonly Color DarkCyan = new Color32(0, 139, 139, 255);
	public static readonly Color DarkElectricBlue = new Color32(83, 104, 120, 255);
	public static readonly Color DarkGoldenrod = new Color32(184, 134, 11, 255);
	/// <summary>
	/// The neutral greys here rank by their single repeated byte, not by name. In this table
	/// DimGray is 105, GrayHTMLCSSGray 128, DarkGrayX11 169, GrayX11Gray 190, Silver 192, LightGray
	/// 211 and Gainsboro 220. So this entry (about 0.6627) is lighter than GrayHTMLCSSGray and
	/// darker than GrayX11Gray.
	/// </summary>
	public static readonly Color DarkGrayX11 = new Color32(169, 169, 169, 255);
	public static readonly Color DarkGreen = new Color32(1, 50, 32, 255);
	/// <summary>
	/// 0, 100 and 0 give about (0, 0.3922, 0, 1). The line above is (1, 50, 32), a separate value
	/// whose green is half of this one's and whose blue is not zero.
	/// </summary>
	public static readonly Color DarkGreenX11 = new Color32(0, 100, 0, 255);
	public static readonly Color DarkGunmetal = new Color32(31, 38, 42, 255);
	public static readonly Color DarkImperialBlue = new Color32(0, 65, 106, 255);
	public static readonly Color DarkImperialBlue2 = new Color32(0, 20, 126, 255);
	public static readonly Color DarkJungleGreen = new Color32(26, 36, 33, 255);
	public static readonly Color DarkKhaki = new Color32(189, 183, 107, 255);
	public static readonly Color DarkLava = new Color32(72, 60, 50, 255);
	public static readonly Color DarkLavender = new Color32(115, 79, 150, 255);
	public static readonly Color DarkLemonLime = new Color32(139, 190, 27, 255);
	public static readonly Color DarkLiver = new Color32(83, 75, 79, 255);
	public static readonly Color DarkLiverHorses = new Color32(84, 61, 55, 255);
	public static readonly Color DarkMagenta = new Color32(139, 0, 139, 255);
	public static readonly Color DarkMidnightBlue = new Color32(0, 51, 102, 255);
	public static readonly Color DarkMossGreen = new Color32(74, 93, 35, 255);
	public static readonly Color DarkOliveGreen = new Color32(85, 107, 47, 255);
	/// <summary>
	/// 255, 140 and 0 give about (1, 0.5490, 0, 1). With blue at 0 and red at 255, Color.RGBToHSV
	/// gives a hue of 140 / 255 / 6, about 0.0915, and saturation and value both exactly 1.
	/// </summary>
	public static readonly Color DarkOrange = new Color32(255, 140, 0, 255);
	public static readonly Color DarkOrchid = new Color32(153, 50, 204, 255);
	public static readonly Color DarkPastelBlue = new Color32(119, 158, 203, 255);
	public static readonly Color DarkPastelGreen = new Color32(3, 192, 60, 255);
	public static readonly Color DarkPastelPurple = new Color32(150, 111, 214, 255);
	public static readonly Color DarkPastelRed = new Color32(194, 59, 34, 255);
	public static readonly Color DarkPink = new Color32(231, 84, 128, 255);
	public static readonly Color DarkPowderBlue = new Color32(0, 51, 153, 255);
	public static readonly Color DarkPuce = new Color32(79, 58, 60, 255);
	public static readonly Color DarkPurple = new Color32(48, 25, 52, 255);
	public static readonly Color DarkRaspberry = new Color32(135, 38, 87, 255);
	/// <summary>
	/// Only red is non-zero: 139 becomes about 0.5451, so the result is about (0.5451, 0, 0, 1).
	/// Color.Lerp(Colors.Black, Colors.Red, 0.5451f) lands on nearly the same value.
	/// </summary>
	public static readonly Color DarkRed = new Color32(139, 0, 0, 255);
	public static readonly Color DarkSalmon = new Color32(233, 150, 122, 255);
	public static readonly Color DarkScarlet = new Color32(86, 3, 25, 255);
	public static readonly Color DarkSeaGreen = new Color32(143, 188, 143, 255);
	public static readonly Color DarkSienna = new Color32(60, 20, 20, 255);
	public static readonly Color DarkSkyBlue = new Color32(140, 190, 214, 255);
	public static readonly Color DarkSlateBlue = new Color32(72, 61, 139, 255);
	public static readonly Color DarkSlateGray = new Color32(47, 79, 79, 255);
	public static readonly Color DarkSpringGreen = new Color32(23, 114, 69, 255);
	public static readonly Color DarkTan = new Color32(145, 129, 81, 255);
	public static readonly Color DarkTangerine = new Color32(255, 168, 18, 255);
	public static readonly Color DarkTerraCotta = new Color32(204, 78, 92, 255);
	public static readonly Color DarkTurquoise = new Color32(0, 206, 209, 255);
	public static readonly Color DarkVanilla = new Color32(209, 190, 168, 255);
	/// <summary>
	/// 148, 0 and 211 give about (0.5804, 0, 0.8275, 1). Blue is the largest channel, so the hue is
	/// 4 + (148 - 0) / 211, about 4.7014, and / 6 gives about 0.7836.
	/// </summary>
	public static readonly Color DarkViolet = new Color32(148, 0, 211, 255);
	public static readonly Color DarkYellow = new Color32(155, 135, 12, 255);
	public static readonly Color DartmouthGreen = new Color32(0, 112, 60, 255);
	public static readonly Color DavysGrey = new Color32(85, 85, 85, 255);
	public static readonly Color DebianRed = new Color32(215, 10, 83, 255);
	public static readonly Color DeepAmethyst = new Color32(156, 138, 164, 255);
	public static readonly Color DeepAquamarine = new Color32(64, 130, 109, 255);
	public static readonly Color DeepCarmine = new Color32(169, 32, 62, 255);
	public static readonly Color DeepCarminePink = new Color32(239, 48, 56, 255);
	public static readonly Color DeepCarrotOrange = new Color32(233, 105, 44, 255);
	public static readonly Color DeepCerise = new Color32(218, 50, 135, 255);
	public static readonly Color DeepChampagne = new Color32(250, 214, 165, 255);
	public static readonly Color DeepChestnut = new Color32(185, 78, 72, 255);
	public static readonly Color DeepCoffee = new Color32(112, 66, 65, 255);
	public static readonly Color DeepFuchsia = new Color32(193, 84, 193, 255);
	public static readonly Color DeepGreen = new Color32(5, 102, 8, 255);
	public static readonly Color DeepGreenCyanTurquoise = new Color32(14, 124, 97, 255);
	public static readonly Color DeepJungleGreen = new Color32(0, 75, 73, 255);
	public static readonly Color DeepKoamaru = new Color32(51, 51, 102, 255);
	public static readonly Color DeepLemon = new Color32(245, 199, 26, 255);
	public static readonly Color DeepLilac = new Color32(153, 85, 187, 255);
	public static readonly Color DeepMagenta = new Color32(204, 0, 204, 255);
	public static readonly Color DeepMaroon = new Color32(130, 0, 0, 255);
	public static readonly Color DeepMauve = new Color32(212, 115, 212, 255);
	public static readonly Color DeepMossGreen = new Color32(53, 94, 59, 255);
	public static readonly Color DeepPeach = new Color32(255, 203, 164, 255);
	/// <summary>
	/// 255, 20 and 147 give about (1, 0.0784, 0.5765, 1). Hue: (20 - 147) / 235 is about -0.5404;
	/// adding 6 gives 5.4596, and / 6 gives about 0.9099. Saturation is 235 / 255, about 0.9216.
	/// </summary>
	public static readonly Color DeepPink = new Color32(255, 20, 147, 255);
	public static readonly Color DeepPuce = new Color32(169, 92, 104, 255);
	public static readonly Color DeepRed = new Color32(133, 1, 1, 255);
	public static readonly Color DeepRuby = new Color32(132, 63, 91, 255);
	public static readonly Color DeepSaffron = new Color32(255, 153, 51, 255);
	public static readonly Color DeepSpaceSparkle = new Color32(74, 100, 108, 255);
	public static readonly Color DeepTaupe = new Color32(126, 94, 96, 255);
	public static readonly Color DeepTuscanRed = new Color32(102, 66, 77, 255);
	public static readonly Color DeepViolet = new Color32(51, 0, 102, 255);
	public static readonly Color Deer = new Color32(186, 135, 89, 255);
	public static readonly Color Denim = new Color32(21, 96, 189, 255);
	public static readonly Color DenimBlue = new Color32(34, 67, 182, 255);
	public static readonly Color DesaturatedCyan = new Color32(102, 153, 153, 255);
	public static readonly Color DesertSand = new Color32(237, 201, 175, 255);
	public static readonly Color Desire = new Color32(234, 60, 83, 255);
	public static readonly Color Diamond = new Color32(185, 242, 255, 255);
	/// <summary>
	/// 105 in each channel is about 0.4118. It is the darkest of the plain greys listed in the
	/// comment on DarkGrayX11.
	/// </summary>
	public static readonly Color DimGray = new Color32(105, 105, 105, 255);
	public static readonly Color DingyDungeon = new Color32(197, 49, 81, 255);
	public static readonly Color Dirt = new Color32(155, 118, 83, 255);
	public static readonly Color DirtyBrown = new Color32(181, 101, 30, 255);
	public static readonly Color DirtyWhite = new Color32(232, 228, 201, 255);
	public static readonly Color DodgerBlue = new Color32(30, 144, 255, 255);
	public static readonly Color DodieYellow = new Color32(254, 246, 91, 255);
	public static readonly Color DogwoodRose = new Color32(215, 24, 104, 255);
	public static readonly Color DollarBill = new Color32(133, 187, 101, 255);
	public static readonly Color DolphinGray = new Color32(130, 142, 132, 255);
	public static readonly Color DonkeyBrown = new Color32(102, 76, 40, 255);
	public static readonly Color DukeBlue = new Color32(0, 0, 156, 255);
	public static readonly Color DustStorm = new Color32(229, 204, 201, 255);
	public static readonly Color DutchWhite = new Color32(239, 223, 187, 255);
	public static readonly Color EarthYellow = new Color32(225, 169, 95, 255);
	public static readonly Color Ebony = new Color32(85, 93, 80, 255);
	public static readonly Color Ecru = new Color32(194, 178, 128, 255);
	public static readonly Color EerieBlack = new Color32(27, 27, 27, 255);
	public static readonly Color Eggplant = new Color32(97, 64, 81, 255);
	public static readonly Color Eggshell = new Color32(240, 234, 214, 255);
	public static readonly Color EgyptianBlue = new Color32(16, 52, 166, 255);
	public static readonly Color ElectricBlue = new Color32(125, 249, 255, 255);
	public static readonly Color ElectricCrimson = new Color32(255, 0, 63, 255);
	/// <summary>
	/// Converts to (0, 1, 0, 1), the same as Unity's Color.green. Color.grayscale on it is 0.587,
	/// the largest of the three channel weights.
	/// </summary>
	public static readonly Color ElectricGreen = new Color32(0, 255, 0, 255);
	public static readonly Color ElectricIndigo = new Color32(111, 0, 255, 255);
	public static readonly Color ElectricLime = new Color32(204, 255, 0, 255);
	public static readonly Color ElectricPurple = new Color32(191, 0, 255, 255);
	public static readonly Color ElectricUltramarine = new Color32(63, 0, 255, 255);
	public static readonly Color ElectricViolet = new Color32(143, 0, 255, 255);
	/// <summary>
	/// 255, 255 and 51 give the floats nearest (1, 1, 0.2, 1). The only difference from Yellow
	/// (255, 255, 0) is 51 steps of blue, so Color.grayscale rises from 0.886 to 0.886 + 0.114 ×
	/// 0.2, about 0.9088.
	/// </summary>
	public static readonly Color ElectricYellow = new Color32(255, 255, 51, 255);
	public static readonly Color Emerald = new Color32(80, 200, 120, 255);
	public static readonly Color EmeraldGreen = new Color32(4, 99, 7, 255);
	public static readonly Color Eminence = new Color32(108, 48, 130, 255);
	public static readonly Color EnglishLavender = new Color32(180, 131, 149, 255);
	public static readonly Color EnglishRed = new Color32(171, 75, 82, 255);
	public static readonly Color EnglishVermillion = new Color32(204, 71, 75, 255);
	public static readonly Color EnglishViolet = new Color32(86, 60, 92, 255);
	public static readonly Color EtonBlue = new Color32(150, 200, 162, 255);
	public static readonly Color Eucalyptus = new Color32(68, 215, 168, 255);
	public static readonly Color FaluRed = new Color32(128, 24, 24, 255);
	public static readonly Color Fandango = new Color32(181, 51, 137, 255);
	public static readonly Color FandangoPink = new Color32(222, 82, 133, 255);
	public static readonly Color FashionFuchsia = new Color32(244, 0, 161, 255);
	public static readonly Color Fawn = new Color32(229, 170, 112, 255);
	public static readonly Color Feldgrau = new Color32(77, 93, 83, 255);
	public static readonly Color Feldspar = new Color32(253, 213, 177, 255);
	public static readonly Color FernGreen = new Color32(79, 121, 66, 255);
	public static readonly Color FerrariRed = new Color32(255, 40, 0, 255);
	public static readonly Color FieldDrab = new Color32(108, 84, 30, 255);
	public static readonly Color FieryRose = new Color32(255, 84, 112, 255);
	public static readonly Color Firebrick = new Color32(178, 34, 34, 255);
	public static readonly Color FireEngineRed = new Color32(206, 32, 41, 255);
	public static readonly Color FireOpal = new Color32(233, 92, 75, 255);
	public static readonly Color Flame = new Color32(226, 88, 34, 255);
	public static readonly Color FlamingoPink = new Color32(252, 142, 172, 255);
	public static readonly Color Flavescent = new Color32(247, 233, 142, 255);
	public static readonly Color Flax = new Color32(238, 220, 130, 255);
	public static readonly Color Flesh = new Color32(255, 233, 209, 255);
	public static readonly Color Flirt = new Color32(162, 0, 109, 255);
	/// <summary>
	/// 255, 250 and 240 give about (1, 0.9804, 0.9412, 1). ColorUtility.ToHtmlStringRGB on this
	/// field would produce FFFAF0, the hex pairs of the three bytes.
	/// </summary>
	public static readonly Color FloralWhite = new Color32(255, 250, 240, 255);
	public static readonly Color Folly = new Color32(255, 0, 79, 255);
	public static readonly Color ForestGreenTraditional = new Color32(1, 68, 33, 255);
	public static readonly Color ForestGreenWeb = new Color32(34, 139, 34, 255);
	public static readonly Color FrenchBistre = new Color32(133, 109, 77, 255);
	public static readonly Color FrenchBlue = new Color32(0, 114, 187, 255);
	public static readonly Color FrenchFuchsia = new Color32(253, 63, 146, 255);
	public static readonly Color FrenchLilac = new Color32(134, 96, 142, 255);
	public static readonly Color FrenchLime = new Color32(158, 253, 56, 255);
	public static readonly Color FrenchPink = new Color32(253, 108, 158, 255);
	public static readonly Color FrenchPlum = new Color32(129, 20, 83, 255);
	public static readonly Color FrenchPuce = new Color32(78, 22, 9, 255);
	public static readonly Color FrenchRaspberry = new Color32(199, 44, 72, 255);
	public static readonly Color FrenchRose = new Color32(246, 74, 138, 255);
	public static readonly Color FrenchSkyBlue = new Color32(119, 181, 254, 255);
	public static readonly Color FrenchViolet = new Color32(136, 6, 206, 255);
	public static readonly Color FrenchWine = new Color32(172, 30, 68, 255);
	public static readonly Color FreshAir = new Color32(166, 231, 255, 255);
	public static readonly Color Frostbite = new Color32(233, 54, 167, 255);
	/// <summary>
	/// Converts to (1, 0, 1, 1), the same as Unity's Color.magenta. The same value results from
	/// Colors.Red + Colors.Blue only after alpha is reset, because that sum carries an alpha of 2.
	/// </summary>
	public static readonly Color Fuchsia = new Color32(255, 0, 255, 255);
	public static readonly Color FuchsiaPink = new Color32(255, 119, 255, 255);
	public static readonly Color FuchsiaPurple = new Color32(204, 57, 123, 255);
	public static readonly Color FuchsiaRose = new Color32(199, 67, 117, 255);
	public static readonly Color Fulvous = new Color32(228, 132, 0, 255);
	public static readonly Color FuzzyWuzzy = new Color32(204, 102, 102, 255);
	/// <summary>
	/// 220 in each channel is about 0.8627, the lightest of the plain greys named in the comment on
	/// DarkGrayX11. Among all equal-channel entries it is still darker than Cultured (245) and
	/// White (255).
	/// </summary>
	public static readonly Color Gainsboro = new Color32(220, 220, 220, 255);
	public static readonly Color Gamboge = new Color32(228, 155, 15, 255);
	public static readonly Color GambogeOrangeBrown = new Color32(152, 102, 0, 255);
	public static readonly Color Garnet = new Color32(115, 54, 53, 255);
	public static readonly Color GargoyleGas = new Color32(255, 223, 70, 255);
	public static readonly Color GenericViridian = new Color32(0, 127, 102, 255);
	public static readonly Color GhostWhite = new Color32(248, 248, 255, 255);
	public static readonly Color GiantsClub = new Color32(176, 92, 82, 255);
	public static readonly Color GiantsOrange = new Color32(254, 90, 29, 255);
	public static readonly Color Glaucous = new Color32(96, 130, 182, 255);
	public static readonly Color GlossyGrape = new Color32(171, 146, 179, 255);
	public static readonly Color GOGreen = new Color32(0, 171, 102, 255);
	/// <summary>
	/// 165, 124 and 0 give about (0.6471, 0.4863, 0, 1). The two lines below hold (212, 175, 55)
	/// and (255, 215, 0). Callers choosing among these fields should go by the bytes, since the
	/// names alone do not show which is brightest.
	/// </summary>
	public static readonly Color Gold = new Color32(165, 124, 0, 255);
	public static readonly Color GoldMetallic = new Color32(212, 175, 55, 255);
	public static readonly Color GoldWebGolden = new Color32(255, 215, 0, 255);
	public static readonly Color GoldCrayola = new Color32(230, 190, 138, 255);
	public static readonly Color GoldFusion = new Color32(133, 117, 78, 255);
	public static readonly Color GoldFoil = new Color32(189, 155, 22, 255);
	public static readonly Color GoldenBrown = new Color32(153, 101, 21, 255);
	public static readonly Color GoldenPoppy = new Color32(252, 194, 0, 255);
	public static readonly Color GoldenYellow = new Color32(255, 223, 0, 255);
	public static readonly Color Goldenrod = new Color32(218, 165, 32, 255);
	public static readonly Color GraniteGray = new Color32(103, 103, 103, 255);
	public static readonly Color GrannySmithApple = new Color32(168, 228, 160, 255);
	public static readonly Color Grape = new Color32(111, 45, 168, 255);
	/// <summary>
	/// 128 in each channel is about 0.50196, not 0.5. It is therefore a hair lighter than Unity's
	/// Color.gray (0.5, 0.5, 0.5, 1), by about 0.002 per channel, and the two are separate values.
	/// </summary>
	public static readonly Color GrayHTMLCSSGray = new Color32(128, 128, 128, 255);
	public static readonly Color GrayX11Gray = new Color32(190, 190, 190, 255);
	public static readonly Color GrayAsparagus = new Color32(70, 89, 69, 255);
	/// <summary>
	/// 0, 128 and 1 give about (0, 0.5020, 0.0039, 1), so this field is not the same value as
	/// Unity's Color.green. ElectricGreen is the entry here with green at 255 and both other
	/// channels at 0.
	/// </summary>
	public static readonly Color Green = new Color32(0, 128, 1, 255);
	public static readonly Color GreenCrayola = new Color32(28, 172, 120, 255);
	public static readonly Color GreenMunsell = new Color32(0, 168, 119, 255);
	public static readonly Color GreenNCS = new Color32(0, 159, 107, 255);
	public static readonly Color GreenPantone = new Color32(0, 173, 67, 255);
	public static readonly Color GreenPigment = new Color32(0, 165, 80, 255);
	public static readonly Color GreenRYB = new Color32(102, 176, 50, 255);
	public static readonly Color GreenBlue = new Color32(17, 100, 180, 255);
	public static readonly Color GreenCyan = new Color32(0, 153, 102, 255);
	public static readonly Color GreenLizard = new Color32(167, 244, 50, 255);
	public static readonly Color GreenSheen = new Color32(110, 174, 161, 255);
	public static readonly Color GreenYellow = new Color32(173, 255, 47, 255);
	public static readonly Color Grullo = new Color32(169, 154, 134, 255);
	public static readonly Color GuppieGreen = new Color32(0, 255, 127, 255);
	public static readonly Color Gunmetal = new Color32(42, 52, 57, 255);
	/// <summary>
	/// This identifier holds two accented letters, one of them upper case. As with the other
	/// accented names in the table, callers must reproduce both characters exactly, and the file's
	/// encoding must preserve them. The bytes 102, 55 and 84 give about (0.4, 0.2157, 0.3294, 1).
	/// </summary>
	public static readonly Color HalayàÚbe = new Color32(102, 55, 84, 255);
	public static readonly Color HalloweenOrange = new Color32(235, 97, 35, 255);
	public static readonly Color HanBlue = new Color32(68, 108, 207, 255);
	public static readonly Color HanPurple = new Color32(82, 24, 250, 255);
	public static readonly Color Harlequin = new Color32(63, 255, 0, 255);
	public static readonly Color HarlequinGreen = new Color32(70, 203, 24, 255);
	public static readonly Color HarvardCrimson = new Color32(201, 0, 22, 255);
	public static readonly Color HarvestGold = new Color32(218, 145, 0, 255);
	public static readonly Color HeartGold = new Color32(128, 128, 0, 255);
	public static readonly Color HeatWave = new Color32(255, 122, 0, 255);
	public static readonly Color Heliotrope = new Color32(223, 115, 255, 255);
	public static readonly Color HeliotropeGray = new Color32(170, 152, 168, 255);
	public static readonly Color HeliotropeMagenta = new Color32(170, 0, 187, 255);
	/// <summary>
	/// 240, 255 and 240 give about (0.9412, 1, 0.9412, 1). Red and blue are tied below green, so
	/// Color.RGBToHSV gives a hue of exactly 1/3 (green) with saturation 15 / 255, about 0.0588.
	/// </summary>
	public static readonly Color Honeydew = new Color32(240, 255, 240, 255);
	public static readonly Color HonoluluBlue = new Color32(0, 109, 176, 255);
	public static readonly Color HookersGreen = new Color32(73, 121, 107, 255);
	public static readonly Color HotMagenta = new Color32(255, 29, 206, 255);
	public static readonly Color HotPink = new Color32(255, 105, 180, 255);
	public static readonly Color Iceberg = new Color32(113, 166, 210, 255);
	public static readonly Color Icterine = new Color32(252, 247, 94, 255);
	public static readonly Color IguanaGreen = new Color32(113, 188, 120, 255);
	public static readonly Color IlluminatingEmerald = new Color32(49, 145, 119, 255);
	public static readonly Color Imperial = new Color32(96, 47, 107, 255);
	public static readonly Color ImperialBlue = new Color32(0, 35, 149, 255);
	public static readonly Color ImperialPurple = new Color32(102, 2, 60, 255);
	public static readonly Color ImperialRed = new Color32(237, 41, 57, 255);
	public static readonly Color Inchworm = new Color32(178, 236, 93, 255);
	public static readonly Color Independence = new Color32(76, 81, 109, 255);
	public static readonly Color IndiaGreen = new Color32(19, 136, 8, 255);
	public static readonly Color IndianRed = new Color32(205, 92, 92, 255);
	public static readonly Color IndianYellow = new Color32(227, 168, 87, 255);
	/// <summary>
	/// 75, 0 and 130 give about (0.2941, 0, 0.5098, 1). Blue is the largest channel: 4 + 75 / 130
	/// is about 4.5769, and / 6 gives a hue of about 0.7628. Saturation is exactly 1 because green
	/// is 0.
	/// </summary>
	public static readonly Color Indigo = new Color32(75, 0, 130, 255);
	public static readonly Color IndigoDye = new Color32(9, 31, 146, 255);
	public static readonly Color IndigoRainbow = new Color32(35, 48, 103, 255);
	public static readonly Color InfraRed = new Color32(255, 73, 108, 255);
	public static readonly Color InterdimensionalBlue = new Color32(54, 12, 204, 255);
	public static readonly Color InternationalKleinBlue = new Color32(0, 47, 167, 255);
	public static readonly Color InternationalOrangeAerospace = new Color32(255, 79, 0, 255);
	public static readonly Color InternationalOrangeEngineering = new Color32(186, 22, 12, 255);
	public static readonly Color InternationalOrangeGoldenGateBridge = new Color32(192, 54, 44, 255);
	public static readonly Color Iris = new Color32(90, 79, 207, 255);
	public static readonly Color Irresistible = new Color32(179, 68, 108, 255);
	public static readonly Color Isabelline = new Color32(244, 240, 236, 255);
	public static readonly Color IslamicGreen = new Color32(0, 144, 0, 255);
	/// <summary>
	/// 255, 255 and 240 give about (1, 1, 0.9412, 1). The field differs from White only in blue, by
	/// 15 byte-steps.
	/// </summary>
	public static readonly Color Ivory = new Color32(255, 255, 240, 255);
	public static readonly Color Jacarta = new Color32(61, 50, 93, 255);
	public static readonly Color JackoBean = new Color32(65, 54, 40, 255);
	public static readonly Color Jade = new Color32(0, 168, 107, 255);
	public static readonly Color JapaneseCarmine = new Color32(157, 41, 51, 255);
	public static readonly Color JapaneseIndigo = new Color32(38, 67, 72, 255);
	public static readonly Color JapaneseLaurel = new Color32(47, 117, 50, 255);
	public static readonly Color JapaneseViolet = new Color32(91, 50, 86, 255);
	public static readonly Color Jasmine = new Color32(248, 222, 126, 255);
	public static readonly Color Jasper = new Color32(215, 59, 62, 255);
	public static readonly Color JasperOrange = new Color32(223, 145, 79, 255);
	public static readonly Color JazzberryJam = new Color32(165, 11, 94, 255);
	public static readonly Color JellyBean = new Color32(218, 97, 78, 255);
	public static readonly Color JellyBeanBlue = new Color32(68, 121, 142, 255);
	/// <summary>
	/// 52 in each channel is about 0.2039. It is one step above DarkCharcoal's 51 (exactly 0.2),
	/// and the two are separate fields.
	/// </summary>
	public static readonly Color Jet = new Color32(52, 52, 52, 255);
	public static readonly Color JetStream = new Color32(187, 208, 201, 255);
	public static readonly Color Jonquil = new Color32(244, 202, 22, 255);
	public static readonly Color JordyBlue = new Color32(138, 185, 241, 255);
	public static readonly Color JuneBud = new Color32(189, 218, 87, 255);
	public static readonly Color JungleGreen = new Color32(41, 171, 135, 255);
	public static readonly Color KellyGreen = new Color32(76, 187, 23, 255);
	public static readonly Color KenyanCopper = new Color32(124, 28, 5, 255);
	public static readonly Color Keppel = new Color32(58, 176, 158, 255);
	public static readonly Color KeyLime = new Color32(232, 244, 140, 255);
	/// <summary>
	/// These two entries share a leading word but hold unrelated bytes: (195, 176, 145) here and
	/// (240, 230, 140) on the next line. Converted, they are about (0.7647, 0.6902, 0.5686) and
	/// (0.9412, 0.9020, 0.5490).
	/// </summary>
	public static readonly Color KhakiHTMLCSSKhaki = new Color32(195, 176, 145, 255);
	public static readonly Color KhakiX11LightKhaki = new Color32(240, 230, 140, 255);
	public static readonly Color Kiwi = new Color32(142, 229, 63, 255);
	public static readonly Color Kobe = new Color32(136, 45, 23, 255);
	public static readonly Color Kobi = new Color32(231, 159, 196, 255);
	public static readonly Color KombuGreen = new Color32(53, 66, 48, 255);
	public static readonly Color KSUPurple = new Color32(79, 38, 131, 255);
	public static readonly Color KUCrimson = new Color32(232, 0, 13, 255);
	public static readonly Color LaSalleGreen = new Color32(8, 120, 48, 255);
	public static readonly Color LanguidLavender = new Color32(214, 202, 221, 255);
	public static readonly Color LapisLazuli = new Color32(38, 97, 156, 255);
	public static readonly Color LaserLemon = new Color32(255, 255, 102, 255);
	public static readonly Color LaurelGreen = new Color32(169, 186, 157, 255);
	public static readonly Color Lava = new Color32(207, 16, 32, 255);
	public static readonly Color LavenderFloral = new Color32(181, 126, 220, 255);
	/// <summary>
	/// 230, 230 and 250 give about (0.9020, 0.9020, 0.9804, 1). Red and green are tied below blue,
	/// so the hue is exactly 2/3 and the saturation is 20 / 250, exactly 0.08.
	/// </summary>
	public static readonly Color LavenderWeb = new Color32(230, 230, 250, 255);
	public static readonly Color LavenderBlue = new Color32(204, 204, 255, 255);
	public static readonly Color LavenderBlush = new Color32(255, 240, 245, 255);
	public static readonly Color LavenderGray = new Color32(196, 195, 208, 255);
	public static readonly Color LavenderIndigo = new Color32(148, 87, 235, 255);
	public static readonly Color LavenderMagenta = new Color32(238, 130, 238, 255);
	public static readonly Color LavenderPink = new Color32(251, 174, 210, 255);
	public static readonly Color LavenderPurple = new Color32(150, 123, 182, 255);
	public static readonly Color LavenderRose = new Color32(251, 160, 227, 255);
	public static readonly Color LawnGreen = new Color32(124, 252, 0, 255);
	/// <summary>
	/// 255, 247 and 0 give about (1, 0.9686, 0, 1). This is eight byte-steps of green short of
	/// Yellow (255, 255, 0), so Color.RGBToHSV gives a hue of 247 / 255 / 6, about 0.1614, just
	/// under 1/6.
	/// </summary>
	public static readonly Color Lemon = new Color32(255, 247, 0, 255);
	public static readonly Color LemonChiffon = new Color32(255, 250, 205, 255);
	public static readonly Color LemonCurry = new Color32(204, 160, 29, 255);
	public static readonly Color LemonGlacier = new Color32(253, 255, 0, 255);
	public static readonly Color LemonMeringue = new Color32(246, 234, 190, 255);
	public static readonly Color LemonYellow = new Color32(255, 244, 79, 255);
	public static readonly Color LemonYellowCrayola = new Color32(255, 255, 159, 255);
	public static readonly Color Lenurple = new Color32(186, 147, 216, 255);
	public static readonly Color Liberty = new Color32(84, 90, 167, 255);
	public static readonly Color Licorice = new Color32(26, 17, 16, 255);
	/// <summary>
	/// 173, 216 and 230 give about (0.6784, 0.8471, 0.9020, 1). With blue largest, the hue is 4 +
	/// (173 - 216) / 57, about 3.2456, and / 6 gives about 0.5409.
	/// </summary>
	public static readonly Color LightBlue = new Color32(173, 216, 230, 255);
	public static readonly Color LightBrown = new Color32(181, 101, 29, 255);
	public static readonly Color LightCarminePink = new Color32(230, 103, 113, 255);
	public static readonly Color LightCobaltBlue = new Color32(136, 172, 224, 255);
	public static readonly Color LightCoral = new Color32(240, 128, 128, 255);
	public static readonly Color LightCornflowerBlue = new Color32(147, 204, 234, 255);
	public static readonly Color LightCrimson = new Color32(245, 105, 145, 255);
	public static readonly Color LightCyan = new Color32(224, 255, 255, 255);
	public static readonly Color LightDeepPink = new Color32(255, 92, 205, 255);
	public static readonly Color LightFrenchBeige = new Color32(200, 173, 127, 255);
	public static readonly Color LightFuchsiaPink = new Color32(249, 132, 239, 255);
	public static readonly Color LightGold = new Color32(178, 151, 0, 255);
	public static readonly Color LightGoldenrodYellow = new Color32(250, 250, 210, 255);
	/// <summary>
	/// 211 in each channel is about 0.8275. Color.Lerp(Colors.Black, Colors.White, t) with t = 211
	/// / 255 gives the same float in each channel. The alpha of both ends is 1, so the result stays
	/// opaque.
	/// </summary>
	public static readonly Color LightGray = new Color32(211, 211, 211, 255);
	public static readonly Color LightGrayishMagenta = new Color32(204, 153, 204, 255);
	public static readonly Color LightGreen = new Color32(144, 238, 144, 255);
	public static readonly Color LightHotPink = new Color32(255, 179, 222, 255);
	public static readonly Color LightMediumOrchid = new Color32(211, 155, 203, 255);
	public static readonly Color LightMossGreen = new Color32(173, 223, 173, 255);
	public static readonly Color LightOrange = new Color32(254, 216, 177, 255);
	public static readonly Color LightOrchid = new Color32(230, 168, 215, 255);
	public static readonly Color LightPastelPurple = new Color32(177, 156, 217, 255);
	public static readonly Color LightPeriwinkle = new Color32(197, 203, 225, 255);
	public static readonly Color LightPink = new Color32(255, 182, 193, 255);
	public static readonly Color LightSalmon = new Color32(255, 160, 122, 255);
	public static readonly Color LightSalmonPink = new Color32(255, 153, 153, 255);
	public static readonly Color LightSeaGreen = new Color32(32, 178, 170, 255);
	public static readonly Color LightSilver = new Color32(216, 216, 216, 255);
	public static readonly Color LightSkyBlue = new Color32(135, 206, 250, 255);
	public static readonly Color LightSlateGray = new Color32(119, 136, 153, 255);
	public static readonly Color LightSteelBlue = new Color32(176, 196, 222, 255);
	public static readonly Color LightTaupe = new Color32(179, 139, 109, 255);
	public static readonly Color LightYellow = new Color32(255, 255, 224, 255);
	public static readonly Color Lilac = new Color32(200, 162, 200, 255);
	public static readonly Color LilacLuster = new Color32(174, 152, 170, 255);
	/// <summary>
	/// 50, 205 and 50 give about (0.1961, 0.8039, 0.1961, 1). Red and blue are tied, so the hue is
	/// exactly 1/3. The saturation is (205 - 50) / 205, about 0.7561.
	/// </summary>
	public static readonly Color LimeGreen = new Color32(50, 205, 50, 255);
	public static readonly Color Limerick = new Color32(157, 194, 9, 255);
	public static readonly Color LincolnGreen = new Color32(25, 89, 5, 255);
	public static readonly Color Linen = new Color32(250, 240, 230, 255);
	public static readonly Color LittleBoyBlue = new Color32(108, 160, 220, 255);
	public static readonly Color LittleGirlPink = new Color32(248, 185, 212, 255);
	public static readonly Color Liver = new Color32(103, 76, 71, 255);
	public static readonly Color LiverDogs = new Color32(184, 109, 41, 255);
	public static readonly Color LiverOrgan = new Color32(108, 46, 31, 255);
	public static readonly Color LiverChestnut = new Color32(152, 116, 86, 255);
	/// <summary>
	/// 255, 254 and 250 give about (1, 0.9961, 0.9804, 1). Only blue is noticeably below White, by
	/// five byte-steps.
	/// </summary>
	public static readonly Color Lotion = new Color32(255, 254, 250, 255);
	public static readonly Color Lumber = new Color32(255, 228, 205, 255);
	public static readonly Color Lust = new Color32(230, 32, 32, 255);
	public static readonly Color MaastrichtBlue = new Color32(0, 28, 61, 255);
	public static readonly Color MacaroniAndCheese = new Color32(255, 189, 136, 255);
	public static readonly Color MadderLake = new Color32(204, 51, 54, 255);
	public static readonly Color MagentaDye = new Color32(202, 31, 123, 255);
	public static readonly Color MagentaPantone = new Color32(208, 65, 126, 255);
	public static readonly Color MagentaProcess = new Color32(255, 0, 144, 255);
	public static readonly Color MagentaHaze = new Color32(159, 69, 118, 255);
	public static readonly Color MagentaPink = new Color32(204, 51, 139, 255);
	public static readonly Color MagicMint = new Color32(170, 240, 209, 255);
	public static readonly Color MagicPotion = new Color32(255, 68, 102, 255);
	public static readonly Color Magnolia = new Color32(248, 244, 255, 255);
	public static readonly Color Mahogany = new Color32(192, 64, 0, 255);
	public static readonly Color MaizeCrayola = new Color32(242, 198, 73, 255);
	public static readonly Color MajorelleBlue = new Color32(96, 80, 220, 255);
	public static readonly Color Malachite = new Color32(11, 218, 81, 255);
	public static readonly Color Manatee = new Color32(151, 154, 170, 255);
	public static readonly Color Mandarin = new Color32(243, 122, 72, 255);
	public static readonly Color MangoGreen = new Color32(150, 255, 0, 255);
	public static readonly Color MangoTango = new Color32(255, 130, 67, 255);
	public static readonly Color Mantis = new Color32(116, 195, 101, 255);
	public static readonly Color MardiGras = new Color32(136, 0, 133, 255);
	public static readonly Color Marigold = new Color32(234, 162, 33, 255);
	/// <summary>
	/// 128, 0 and 0 give about (0.5020, 0, 0, 1), hex #800000. Because 128 / 255 is slightly above
	/// one half, Colors.Red * 0.5f, which gives (0.5, 0, 0, 0.5), is neither equal to this field
	/// nor opaque.
	/// </summary>
	public static readonly Color MaroonHTMLCSS = new Color32(128, 0, 0, 255);
	public static readonly Color MaroonX11 = new Color32(176, 48, 96, 255);
	public static readonly Color Mauve = new Color32(224, 176, 255, 255);
	public static readonly Color MauveTaupe = new Color32(145, 95, 109, 255);
	public static readonly Color Mauvelous = new Color32(239, 152, 170, 255);
	public static readonly Color MaximumBlue = new Color32(71, 171, 204, 255);
	public static readonly Color MaximumBlueGreen = new Color32(48, 191, 191, 255);
	public static readonly Color MaximumBluePurple = new Color32(172, 172, 230, 255);
	public static readonly Color MaximumGreen = new Color32(94, 140, 49, 255);
	public static readonly Color MaximumGreenYellow = new Color32(217, 230, 80, 255);
	public static readonly Color MaximumPurple = new Color32(115, 51, 128, 255);
	public static readonly Color MaximumRed = new Color32(217, 33, 33, 255);
	public static readonly Color MaximumRedPurple = new Color32(166, 58, 121, 255);
	public static readonly Color MaximumYellow = new Color32(250, 250, 55, 255);
	public static readonly Color MaximumYellowRed = new Color32(242, 186, 73, 255);
	public static readonly Color MayGreen = new Color32(76, 145, 65, 255);
	public static readonly Color MayaBlue = new Color32(115, 194, 251, 255);
	public static readonly Color MeatBrown = new Color32(229, 183, 59, 255);
	public static readonly Color MediumAquamarine = new Color32(102, 221, 170, 255);
	/// <summary>
	/// Only blue is set: 205 becomes about 0.8039. Hue and saturation match Blue exactly (2/3 and
	/// 1); only the value is lower.
	/// </summary>
	public static readonly Color MediumBlue = new Color32(0, 0, 205, 255);
	public static readonly Color MediumCandyAppleRed = new Color32(226, 6, 44, 255);
	public static readonly Color MediumCarmine = new Color32(175, 64, 53, 255);
	public static readonly Color MediumChampagne = new Color32(243, 229, 171, 255);
	public static readonly Color MediumElectricBlue = new Color32(3, 80, 150, 255);
	public static readonly Color MediumJungleGreen = new Color32(28, 53, 45, 255);
	public static readonly Color MediumLavenderMagenta = new Color32(221, 160, 221, 255);
	public static readonly Color MediumOrchid = new Color32(186, 85, 211, 255);
	public static readonly Color MediumPersianBlue = new Color32(0, 103, 165, 255);
	public static readonly Color MediumPurple = new Color32(147, 112, 219, 255);
	public static readonly Color MediumRedViolet = new Color32(187, 51, 133, 255);
	public static readonly Color MediumRuby = new Color32(170, 64, 105, 255);
	public static readonly Color MediumSeaGreen = new Color32(60, 179, 113, 255);
	public static readonly Color MediumSkyBlue = new Color32(128, 218, 235, 255);
	public static readonly Color MediumSlateBlue = new Color32(123, 104, 238, 255);
	public static readonly Color MediumSpringBud = new Color32(201, 220, 135, 255);
	public static readonly Color MediumSpringGreen = new Color32(0, 250, 154, 255);
	public static readonly Color MediumTurquoise = new Color32(72, 209, 204, 255);
	public static readonly Color MediumVermilion = new Color32(217, 96, 59, 255);
	public static readonly Color MediumVioletRed = new Color32(199, 21, 133, 255);
	public static readonly Color MellowApricot = new Color32(248, 184, 120, 255);
	public static readonly Color Melon = new Color32(253, 188, 180, 255);
	public static readonly Color Menthol = new Color32(193, 249, 162, 255);
	public static readonly Color MetallicBlue = new Color32(50, 82, 123, 255);
	public static readonly Color MetallicBronze = new Color32(169, 113, 66, 255);
	public static readonly Color MetallicBrown = new Color32(172, 67, 19, 255);
	public static readonly Color MetallicGreen = new Color32(41, 110, 1, 255);
	public static readonly Color MetallicOrange = new Color32(218, 104, 15, 255);
	public static readonly Color MetallicPink = new Color32(237, 166, 196, 255);
	public static readonly Color MetallicRed = new Color32(166, 44, 43, 255);
	public static readonly Color MetallicSeaweed = new Color32(10, 126, 140, 255);
	public static readonly Color MetallicSilver = new Color32(168, 169, 173, 255);
	public static readonly Color MetallicSunburst = new Color32(156, 124, 56, 255);
	public static readonly Color MetallicViolet = new Color32(90, 10, 145, 255);
	public static readonly Color MetallicYellow = new Color32(253, 204, 13, 255);
	public static readonly Color MexicanPink = new Color32(228, 0, 124, 255);
	public static readonly Color MiddleBlue = new Color32(126, 212, 230, 255);
	public static readonly Color MiddleBlueGreen = new Color32(141, 217, 204, 255);
	public static readonly Color MiddleBluePurple = new Color32(139, 114, 190, 255);
	public static readonly Color MiddleGrey = new Color32(139, 134, 128, 255);
	public static readonly Color MiddleGreen = new Color32(77, 140, 87, 255);
	public static readonly Color MiddleGreenYellow = new Color32(172, 191, 96, 255);
	public static readonly Color MiddlePurple = new Color32(217, 130, 181, 255);
	public static readonly Color MiddleRed = new Color32(229, 144, 115, 255);
	public static readonly Color MiddleRedPurple = new Color32(165, 83, 83, 255);
	public static readonly Color MiddleYellow = new Color32(255, 235, 0, 255);
	public static readonly Color MiddleYellowRed = new Color32(236, 177, 118, 255);
	public static readonly Color Midnight = new Color32(112, 38, 112, 255);
	/// <summary>
	/// These two fields are independent: (25, 25, 112) here and (0, 70, 140) on the next line. The
	/// second converts to about (0, 0.2745, 0.5490, 1), and it is not a lighter or darker step of
	/// the first.
	/// </summary>
	public static readonly Color MidnightBlue = new Color32(25, 25, 112, 255);
	public static readonly Color MidnightBlue2 = new Color32(0, 70, 140, 255);
	public static readonly Color MidnightGreenEagleGreen = new Color32(0, 73, 83, 255);
	public static readonly Color MikadoYellow = new Color32(255, 196, 12, 255);
	public static readonly Color Milk = new Color32(253, 255, 245, 255);
	public static readonly Color MilkChocolate = new Color32(132, 86, 60, 255);
	public static readonly Color MimiPink = new Color32(255, 218, 233, 255);
	public static readonly Color Mindaro = new Color32(227, 249, 136, 255);
	public static readonly Color Ming = new Color32(54, 116, 125, 255);
	public static readonly Color MinionYellow = new Color32(245, 220, 80, 255);
	public static readonly Color Mint = new Color32(62, 180, 137, 255);
	public static readonly Color MintCream = new Color32(245, 255, 250, 255);
	public static readonly Color MintGreen = new Color32(152, 255, 152, 255);
	public static readonly Color MistyMoss = new Color32(187, 180, 119, 255);
	public static readonly Color MistyRose = new Color32(255, 228, 225, 255);
	public static readonly Color Moonstone = new Color32(58, 168, 193, 255);
	public static readonly Color MoonstoneBlue = new Color32(115, 169, 194, 255);
	public static readonly Color MordantRed19 = new Color32(174, 12, 0, 255);
	public static readonly Color MorningBlue = new Color32(141, 163, 153, 255);
	public static readonly Color MossGreen = new Color32(138, 154, 91, 255);
	public static readonly Color MountainMeadow = new Color32(48, 186, 143, 255);
	public static readonly Color MountbattenPink = new Color32(153, 122, 141, 255);
	public static readonly Color MSUGreen = new Color32(24, 69, 59, 255);
	public static readonly Color Mud = new Color32(111, 83, 61, 255);
	public static readonly Color MughalGreen = new Color32(48, 96, 48, 255);
	public static readonly Color Mulberry = new Color32(197, 75, 140, 255);
	public static readonly Color MulberryCrayola = new Color32(200, 80, 155, 255);
	public static readonly Color Mustard = new Color32(255, 219, 88, 255);
	public static readonly Color MustardBrown = new Color32(205, 122, 0, 255);
	public static readonly Color MustardGreen = new Color32(110, 110, 48, 255);
	public static readonly Color MustardYellow = new Color32(255, 173, 1, 255);
	public static readonly Color MyrtleGreen = new Color32(49, 120, 115, 255);
	public static readonly Color Mystic = new Color32(214, 82, 130, 255);
	public static readonly Color MysticMaroon = new Color32(173, 67, 121, 255);
	public static readonly Color MysticRed = new Color32(255, 34, 0, 255);
	public static readonly Color NadeshikoPink = new Color32(246, 173, 198, 255);
	public static readonly Color NapierGreen = new Color32(42, 128, 0, 255);
	public static readonly Color NaplesYellow = new Color32(250, 218, 94, 255);
	public static readonly Color NavajoWhite = new Color32(255, 222, 173, 255);
	/// <summary>
	/// 0, 0 and 128 give about (0, 0, 0.5020, 1), hex #000080. As with the other entries built from
	/// 128, the value is slightly above a true half.
	/// </summary>
	public static readonly Color Navy = new Color32(0, 0, 128, 255);
	public static readonly Color NeonBlue = new Color32(27, 3, 163, 255);
	public static readonly Color NeonBrown = new Color32(195, 115, 42, 255);
	public static readonly Color NeonCarrot = new Color32(255, 163, 67, 255);
	public static readonly Color NeonCyan = new Color32(0, 254, 252, 255);
	public static readonly Color NeonFuchsia = new Color32(254, 65, 100, 255);
	public static readonly Color NeonGold = new Color32(207, 170, 1, 255);
	public static readonly Color NeonGreen = new Color32(57, 255, 20, 255);
	public static readonly Color NeonPink = new Color32(254, 52, 126, 255);
	public static readonly Color NeonRed = new Color32(255, 24, 24, 255);
	public static readonly Color NeonScarlet = new Color32(255, 38, 3, 255);
	public static readonly Color NeonTangerine = new Color32(246, 137, 10, 255);
	public static readonly Color NewCar = new Color32(33, 79, 198, 255);
	public static readonly Color NewYorkPink = new Color32(215, 131, 127, 255);
	public static readonly Color Nickel = new Color32(114, 116, 114, 255);
	public static readonly Color NonPhotoBlue = new Color32(164, 221, 237, 255);
	public static readonly Color NorthTexasGreen = new Color32(5, 144, 51, 255);
	public static readonly Color Nyanza = new Color32(233, 255, 219, 255);
	public static readonly Color OceanBlue = new Color32(79, 66, 181, 255);
	public static readonly Color OceanBoatBlue = new Color32(0, 119, 190, 255);
	public static readonly Color OceanGreen = new Color32(72, 191, 145, 255);
	public static readonly Color Ochre = new Color32(204, 119, 34, 255);
	public static readonly Color OgreOdor = new Color32(253, 82, 64, 255);
	public static readonly Color OldBurgundy = new Color32(67, 48, 46, 255);
	public static readonly Color OldGold = new Color32(207, 181, 59, 255);
	public static readonly Color OldLace = new Color32(253, 245, 230, 255);
	public static readonly Color OldLavender = new Color32(121, 104, 120, 255);
	public static readonly Color OldMauve = new Color32(103, 49, 71, 255);
	public static readonly Color OldMossGreen = new Color32(134, 126, 54, 255);
	public static readonly Color OldRose = new Color32(192, 128, 129, 255);
	public static readonly Color OliveDrab3 = new Color32(107, 142, 35, 255);
	public static readonly Color OliveDrab7 = new Color32(60, 52, 31, 255);
	public static readonly Color Olivine = new Color32(154, 185, 115, 255);
	public static readonly Color Onyx = new Color32(53, 56, 57, 255);
	public static readonly Color Opal = new Color32(168, 195, 188, 255);
	public static readonly Color OperaMauve = new Color32(183, 132, 167, 255);
	public static readonly Color OrangeColorWheel = new Color32(255, 127, 0, 255);
	public static readonly Color OrangeCrayola = new Color32(255, 117, 56, 255);
	public static readonly Color OrangePantone = new Color32(255, 88, 0, 255);
	public static readonly Color OrangeRYB = new Color32(251, 153, 2, 255);
	/// <summary>
	/// 255, 165 and 0 give about (1, 0.6471, 0, 1). The hue is 165 / 255 / 6, about 0.1078. The
	/// entry OrangeColorWheel (255, 127, 0) has a hue of about 0.0830, so this one sits closer to
	/// yellow.
	/// </summary>
	public static readonly Color OrangeWeb = new Color32(255, 165, 0, 255);
	public static readonly Color OrangePeel = new Color32(255, 159, 0, 255);
	public static readonly Color OrangeRed = new Color32(255, 69, 0, 255);
	public static readonly Color OrangeSoda = new Color32(250, 91, 61, 255);
	public static readonly Color OrangeYellow = new Color32(248, 213, 104, 255);
	public static readonly Color Orchid = new Color32(218, 112, 214, 255);
	public static readonly Color OrchidPink = new Color32(242, 189, 205, 255);
	public static readonly Color OriolesOrange = new Color32(251, 79, 20, 255);
	public static readonly Color OuterSpace = new Color32(65, 74, 76, 255);
	public static readonly Color OutrageousOrange = new Color32(255, 110, 74, 255);
	public static readonly Color OxfordBlue = new Color32(0, 33, 71, 255);
	public static readonly Color Oxley = new Color32(109, 154, 121, 255);
	public static readonly Color PacificBlue = new Color32(28, 169, 201, 255);
	public static readonly Color PakistanGreen = new Color32(0, 102, 0, 255);
	public static readonly Color PalatinateBlue = new Color32(39, 59, 226, 255);
	public static readonly Color PalatinatePurple = new Color32(104, 40, 96, 255);
	public static readonly Color PaleBlue = new Color32(175, 238, 238, 255);
	public static readonly Color PaleBrown = new Color32(152, 118, 84, 255);
	public static readonly Color PaleCerulean = new Color32(155, 196, 226, 255);
	public static readonly Color PaleChestnut = new Color32(221, 173, 175, 255);
	public static readonly Color PaleCornflowerBlue = new Color32(171, 205, 239, 255);
	public static readonly Color PaleCyan = new Color32(135, 211, 248, 255);
	public static readonly Color PaleGoldenrod = new Color32(238, 232, 170, 255);
	public static readonly Color PaleGreen = new Color32(152, 251, 152, 255);
	public static readonly Color PaleLavender = new Color32(220, 208, 255, 255);
	public static readonly Color PaleMagenta = new Color32(249, 132, 229, 255);
	public static readonly Color PaleMagentaPink = new Color32(255, 153, 204, 255);
	public static readonly Color PalePink = new Color32(250, 218, 221, 255);
	public static readonly Color PaleRedViolet = new Color32(219, 112, 147, 255);
	public static readonly Color PaleRobinEggBlue = new Color32(150, 222, 209, 255);
	public static readonly Color PaleSilver = new Color32(201, 192, 187, 255);
	public static readonly Color PaleSpringBud = new Color32(236, 235, 189, 255);
	public static readonly Color PaleTaupe = new Color32(188, 152, 126, 255);
	public static readonly Color PaleViolet = new Color32(204, 153, 255, 255);
	public static readonly Color PalmLeaf = new Color32(111, 153, 64, 255);
	public static readonly Color PansyPurple = new Color32(120, 24, 74, 255);
	public static readonly Color PaoloVeroneseGreen = new Color32(0, 155, 125, 255);
	public static readonly Color PapayaWhip = new Color32(255, 239, 213, 255);
	public static readonly Color ParadisePink = new Color32(230, 62, 98, 255);
	public static readonly Color ParrotPink = new Color32(217, 152, 160, 255);
	public static readonly Color PastelBlue = new Color32(174, 198, 207, 255);
	public static readonly Color PastelBrown = new Color32(130, 105, 83, 255);
	public static readonly Color PastelGray = new Color32(207, 207, 196, 255);
	public static readonly Color PastelGreen = new Color32(119, 221, 119, 255);
	public static readonly Color PastelMagenta = new Color32(244, 154, 194, 255);
	public static readonly Color PastelOrange = new Color32(255, 179, 71, 255);
	public static readonly Color PastelPink = new Color32(222, 165, 164, 255);
	public static readonly Color PastelPurple = new Color32(179, 158, 181, 255);
	public static readonly Color PastelRed = new Color32(255, 105, 97, 255);
	public static readonly Color PastelViolet = new Color32(203, 153, 201, 255);
	public static readonly Color PastelYellow = new Color32(253, 253, 150, 255);
	/// <summary>
	/// 128, 0 and 128 give about (0.5020, 0, 0.5020, 1). Red and blue are tied and green is 0, so
	/// Color.RGBToHSV gives a hue of 5/6, the same hue as Fuchsia at about half its value.
	/// </summary>
	public static readonly Color Patriarch = new Color32(128, 0, 128, 255);
	public static readonly Color Peach = new Color32(255, 229, 180, 255);
	public static readonly Color PeachOrange = new Color32(255, 204, 153, 255);
	public static readonly Color PeachPuff = new Color32(255, 218, 185, 255);
	public static readonly Color PeachYellow = new Color32(250, 223, 173, 255);
	public static readonly Color Pear = new Color32(209, 226, 49, 255);
	public static readonly Color Pearl = new Color32(234, 224, 200, 255);
	public static readonly Color PearlAqua = new Color32(136, 216, 192, 255);
	public static readonly Color PearlyPurple = new Color32(183, 104, 162, 255);
	public static readonly Color Peridot = new Color32(230, 226, 0, 255);
	public static readonly Color PeriwinkleCrayola = new Color32(195, 205, 230, 255);
	public static readonly Color PermanentGeraniumLake = new Color32(225, 44, 44, 255);
	public static readonly Color PersianBlue = new Color32(28, 57, 187, 255);
	public static readonly Color PersianGreen = new Color32(0, 166, 147, 255);
	public static readonly Color PersianIndigo = new Color32(50, 18, 122, 255);
	public static readonly Color PersianOrange = new Color32(217, 144, 88, 255);
	public static readonly Color PersianPink = new Color32(247, 127, 190, 255);
	public static readonly Color PersianPlum = new Color32(112, 28, 28, 255);
	public static readonly Color PersianRed = new Color32(204, 51, 51, 255);
	public static readonly Color PersianRose = new Color32(254, 40, 162, 255);
	public static readonly Color Persimmon = new Color32(236, 88, 0, 255);
	public static readonly Color Peru = new Color32(205, 133, 63, 255);
	public static readonly Color PewterBlue = new Color32(139, 168, 183, 255);
	public static readonly Color PhilippineBlue = new Color32(0, 56, 167, 255);
	public static readonly Color PhilippineBrown = new Color32(93, 25, 22, 255);
	public static readonly Color PhilippineGold = new Color32(177, 115, 4, 255);
	public static readonly Color PhilippineGoldenYellow = new Color32(253, 223, 22, 255);
	public static readonly Color PhilippineGray = new Color32(140, 140, 140, 255);
	public static readonly Color PhilippineGreen = new Color32(0, 133, 67, 255);
	public static readonly Color PhilippineOrange = new Color32(255, 115, 0, 255);
	public static readonly Color PhilippinePink = new Color32(255, 26, 142, 255);
	public static readonly Color PhilippineRed = new Color32(206, 17, 39, 255);
	public static readonly Color PhilippineSilver = new Color32(179, 179, 179, 255);
	public static readonly Color PhilippineViolet = new Color32(129, 0, 127, 255);
	public static readonly Color PhilippineYellow = new Color32(254, 203, 0, 255);
	public static readonly Color Phlox = new Color32(223, 0, 255, 255);
	public static readonly Color PhthaloBlue = new Color32(0, 15, 137, 255);
	public static readonly Color PhthaloGreen = new Color32(18, 53, 36, 255);
	public static readonly Color PictonBlue = new Color32(69, 177, 232, 255);
	public static readonly Color PictorialCarmine = new Color32(195, 11, 78, 255);
	public static readonly Color PiggyPink = new Color32(253, 221, 230, 255);
	public static readonly Color PineGreen = new Color32(1, 121, 111, 255);
	public static readonly Color PineTree = new Color32(42, 47, 35, 255);
	public static readonly Color Pineapple = new Color32(86, 60, 13, 255);
	/// <summary>
	/// 255, 192 and 203 give about (1, 0.7529, 0.7961, 1). Red is largest and blue exceeds green,
	/// so the hue wraps: (192 - 203) / 63 is about -0.1746, plus 6 and / 6 gives about 0.9709.
	/// Saturation is 63 / 255, about 0.2471.
	/// </summary>
	public static readonly Color Pink = new Color32(255, 192, 203, 255);
	public static readonly Color PinkPantone = new Color32(215, 72, 148, 255);
	public static readonly Color PinkFlamingo = new Color32(252, 116, 253, 255);
	public static readonly Color PinkLace = new Color32(255, 221, 244, 255);
	public static readonly Color PinkLavender = new Color32(216, 178, 209, 255);
	public static readonly Color PinkPearl = new Color32(231, 172, 207, 255);
	public static readonly Color PinkRaspberry = new Color32(152, 0, 54, 255);
	public static readonly Color PinkSherbet = new Color32(247, 143, 167, 255);
	public static readonly Color Pistachio = new Color32(147, 197, 114, 255);
	public static readonly Color PixiePowder = new Color32(57, 18, 133, 255);
	public static readonly Color Platinum = new Color32(229, 228, 226, 255);
	public static readonly Color Plum = new Color32(142, 69, 133, 255);
	public static readonly Color PlumpPurple = new Color32(89, 70, 178, 255);
	public static readonly Color PoliceBlue = new Color32(55, 79, 107, 255);
	public static readonly Color PolishedPine = new Color32(93, 164, 147, 255);
	public static readonly Color Popstar = new Color32(190, 79, 98, 255);
	public static readonly Color PortlandOrange = new Color32(255, 90, 54, 255);
	public static readonly Color PowderBlue = new Color32(176, 224, 230, 255);
	public static readonly Color PrincessPerfume = new Color32(255, 133, 207, 255);
	public static readonly Color PrincetonOrange = new Color32(245, 128, 37, 255);
	public static readonly Color PrussianBlue = new Color32(0, 49, 83, 255);
	public static readonly Color Puce = new Color32(204, 136, 153, 255);
	public static readonly Color PuceRed = new Color32(114, 47, 55, 255);
	public static readonly Color PullmanBrownUPSBrown = new Color32(100, 65, 23, 255);
	public static readonly Color PullmanGreen = new Color32(59, 51, 28, 255);
	public static readonly Color Pumpkin = new Color32(255, 117, 24, 255);
	public static readonly Color PurpleMunsell = new Color32(159, 0, 197, 255);
	public static readonly Color PurpleX11 = new Color32(160, 32, 240, 255);
	public static readonly Color PurpleHeart = new Color32(105, 53, 156, 255);
	public static readonly Color PurpleMountainMajesty = new Color32(150, 120, 182, 255);
	public static readonly Color PurpleNavy = new Color32(78, 81, 128, 255);
	public static readonly Color PurplePizzazz = new Color32(254, 78, 218, 255);
	public static readonly Color PurplePlum = new Color32(156, 81, 182, 255);
	public static readonly Color PurpleTaupe = new Color32(80, 64, 77, 255);
	public static readonly Color Purpureus = new Color32(154, 78, 174, 255);
	public static readonly Color Quartz = new Color32(81, 72, 79, 255);
	public static readonly Color QueenBlue = new Color32(67, 107, 149, 255);
	public static readonly Color QueenPink = new Color32(232, 204, 215, 255);
	public static readonly Color QuickSilver = new Color32(166, 166, 166, 255);
	public static readonly Color QuinacridoneMagenta = new Color32(142, 58, 89, 255);
	public static readonly Color Quincy = new Color32(106, 84, 69, 255);
	public static readonly Color RadicalRed = new Color32(255, 53, 94, 255);
	public static readonly Color RaisinBlack = new Color32(36, 33, 36, 255);
	public static readonly Color Rajah = new Color32(251, 171, 96, 255);
	public static readonly Color Raspberry = new Color32(227, 11, 92, 255);
	public static readonly Color RaspberryPink = new Color32(226, 80, 152, 255);
	public static readonly Color RawSienna = new Color32(214, 138, 89, 255);
	public static readonly Color RawUmber = new Color32(130, 102, 68, 255);
	public static readonly Color RazzleDazzleRose = new Color32(255, 51, 204, 255);
	public static readonly Color Razzmatazz = new Color32(227, 37, 107, 255);
	public static readonly Color RazzmicBerry = new Color32(141, 78, 133, 255);
	public static readonly Color RebeccaPurple = new Color32(102, 52, 153, 255);
	/// <summary>
	/// Converts to (1, 0, 0, 1), matching Unity's Color.red. Color.grayscale on it is 0.299.
	/// </summary>
	public static readonly Color Red = new Color32(255, 0, 0, 255);
	public static readonly Color RedCrayola = new Color32(238, 32, 77, 255);
	public static readonly Color RedMunsell = new Color32(242, 0, 60, 255);
	public static readonly Color RedNCS = new Color32(196, 2, 51, 255);
	public static readonly Color RedPigment = new Color32(237, 28, 36, 255);
	public static readonly Color RedRYB = new Color32(254, 39, 18, 255);
	public static readonly Color RedDevil = new Color32(134, 1, 17, 255);
	public static readonly Color RedOrange = new Color32(255, 83, 73, 255);
	public static readonly Color RedPurple = new Color32(228, 0, 120, 255);
	public static readonly Color RedSalsa = new Color32(253, 58, 74, 255);
	public static readonly Color Redwood = new Color32(164, 90, 82, 255);
	public static readonly Color Regalia = new Color32(82, 45, 128, 255);
	public static readonly Color ResolutionBlue = new Color32(0, 35, 135, 255);
	public static readonly Color Rhythm = new Color32(119, 118, 150, 255);
	/// <summary>
	/// The three entries starting here are all dark but hold different bytes. This one is (0, 64,
	/// 64), about (0, 0.2510, 0.2510). The next two are (1, 11, 19) and (1, 2, 3), which convert to
	/// at most about 0.0745, so they sit much nearer Black than this one.
	/// </summary>
	public static readonly Color RichBlack = new Color32(0, 64, 64, 255);
	public static readonly Color RichBlackFOGRA29 = new Color32(1, 11, 19, 255);
	/// <summary>
	/// 1, 2 and 3 give about (0.0039, 0.0078, 0.0118, 1). It differs from Black by one to three
	/// byte-steps, so it is distinct from Black in value and in any byte-by-byte comparison after
	/// conversion back to Color32.
	/// </summary>
	public static readonly Color RichBlackFOGRA39 = new Color32(1, 2, 3, 255);
	public static readonly Color RichBrilliantLavender = new Color32(241, 167, 254, 255);
	public static readonly Color RichElectricBlue = new Color32(8, 146, 208, 255);
	public static readonly Color RichLavender = new Color32(167, 107, 207, 255);
	public static readonly Color RichLilac = new Color32(182, 102, 210, 255);
	public static readonly Color RifleGreen = new Color32(68, 76, 56, 255);
	public static readonly Color RobinEggBlue = new Color32(0, 204, 204, 255);
	public static readonly Color RocketMetallic = new Color32(138, 127, 128, 255);
	public static readonly Color RomanSilver = new Color32(131, 137, 150, 255);
	public static readonly Color RootBeer = new Color32(41, 14, 5, 255);
	public static readonly Color RoseBonbon = new Color32(249, 66, 158, 255);
	public static readonly Color RoseDust = new Color32(158, 94, 111, 255);
	public static readonly Color RoseEbony = new Color32(103, 72, 70, 255);
	public static readonly Color RoseGarnet = new Color32(150, 1, 69, 255);
	public static readonly Color RoseGold = new Color32(183, 110, 121, 255);
	public static readonly Color RosePink = new Color32(255, 102, 204, 255);
	public static readonly Color RoseQuartz = new Color32(170, 152, 169, 255);
	public static readonly Color RoseQuartzPink = new Color32(189, 85, 156, 255);
	public static readonly Color RoseRed = new Color32(194, 30, 86, 255);
	public static readonly Color RoseTaupe = new Color32(144, 93, 93, 255);
	public static readonly Color RoseVale = new Color32(171, 78, 82, 255);
	public static readonly Color Rosewood = new Color32(101, 0, 11, 255);
	public static readonly Color RossoCorsa = new Color32(212, 0, 0, 255);
	public static readonly Color RosyBrown = new Color32(188, 143, 143, 255);
	public static readonly Color RoyalAzure = new Color32(0, 56, 168, 255);
	/// <summary>
	/// These two fields differ widely: (0, 35, 102) here and (65, 105, 225) on the next line. The
	/// second is the lighter one, about (0.2549, 0.4118, 0.8824, 1) against about (0, 0.1373, 0.4,
	/// 1) here.
	/// </summary>
	public static readonly Color RoyalBlue = new Color32(0, 35, 102, 255);
	public static readonly Color RoyalBlue2 = new Color32(65, 105, 225, 255);
	public static readonly Color RoyalBrown = new Color32(82, 59, 53, 255);
	public static readonly Color RoyalFuchsia = new Color32(202, 44, 146, 255);
	public static readonly Color RoyalGreen = new Color32(19, 98, 7, 255);
	public static readonly Color RoyalOrange = new Color32(249, 146, 69, 255);
	public static readonly Color RoyalPink = new Color32(231, 56, 149, 255);
	public static readonly Color RoyalRed = new Color32(155, 28, 49, 255);
	public static readonly Color RoyalRed2 = new Color32(208, 0, 96, 255);
	public static readonly Color RoyalPurple = new Color32(120, 81, 169, 255);
	public static readonly Color Ruber = new Color32(206, 70, 118, 255);
	public static readonly Color RubineRed = new Color32(209, 0, 86, 255);
	public static readonly Color Ruby = new Color32(224, 17, 95, 255);
	public static readonly Color RubyRed = new Color32(155, 17, 30, 255);
	public static readonly Color Ruddy = new Color32(255, 0, 40, 255);
	public static readonly Color RuddyBrown = new Color32(187, 101, 40, 255);
	public static readonly Color RuddyPink = new Color32(225, 142, 150, 255);
	public static readonly Color Rufous = new Color32(168, 28, 7, 255);
	public static readonly Color Russet = new Color32(128, 70, 27, 255);
	public static readonly Color RussianGreen = new Color32(103, 146, 103, 255);
	public static readonly Color RussianViolet = new Color32(50, 23, 77, 255);
	public static readonly Color Rust = new Color32(183, 65, 14, 255);
	public static readonly Color RustyRed = new Color32(218, 44, 67, 255);
	public static readonly Color SacramentoStateGreen = new Color32(4, 57, 39, 255);
	public static readonly Color SaddleBrown = new Color32(139, 69, 19, 255);
	public static readonly Color SafetyOrange = new Color32(255, 120, 0, 255);
	public static readonly Color SafetyOrangeBlazeOrange = new Color32(255, 103, 0, 255);
	public static readonly Color SafetyYellow = new Color32(238, 210, 2, 255);
	public static readonly Color Saffron = new Color32(244, 196, 48, 255);
	public static readonly Color Sage = new Color32(188, 184, 138, 255);
	public static readonly Color StPatricksBlue = new Color32(35, 41, 122, 255);
	/// <summary>
	/// This entry follows one whose name is out of alphabetical sequence, which is harmless for the
	/// reason given at BdazzledBlue. 23, 123 and 77 give about (0.0902, 0.4824, 0.3020, 1).
	/// </summary>
	public static readonly Color SalemColor = new Color32(23, 123, 77, 255);
	public static readonly Color Salmon = new Color32(250, 128, 114, 255);
	public static readonly Color SalmonPink = new Color32(255, 145, 164, 255);
	public static readonly Color Sandstorm = new Color32(236, 213, 64, 255);
	public static readonly Color SandyBrown = new Color32(244, 164, 96, 255);
	public static readonly Color SandyTan = new Color32(253, 217, 181, 255);
	public static readonly Color Sangria = new Color32(146, 0, 10, 255);
	public static readonly Color SapGreen = new Color32(80, 125, 42, 255);
	public static readonly Color Sapphire = new Color32(15, 82, 186, 255);
	public static readonly Color SasquatchSocks = new Color32(255, 70, 129, 255);
	public static readonly Color SatinSheenGold = new Color32(203, 161, 53, 255);
	/// <summary>
	/// Scarlet (255, 36, 0) and Scarlet2 on the next line (253, 14, 53) are independent entries.
	/// Converted, they are about (1, 0.1412, 0, 1) and (0.9922, 0.0549, 0.2078, 1).
	/// </summary>
	public static readonly Color Scarlet = new Color32(255, 36, 0, 255);
	public static readonly Color Scarlet2 = new Color32(253, 14, 53, 255);
	public static readonly Color SchoolBusYellow = new Color32(255, 216, 0, 255);
	public static readonly Color ScreaminGreen = new Color32(102, 255, 102, 255);
	public static readonly Color SeaBlue = new Color32(0, 105, 148, 255);
	public static readonly Color SeaFoamGreen = new Color32(195, 226, 191, 255);
	public static readonly Color SeaGreen = new Color32(46, 139, 87, 255);
	public static readonly Color SeaGreenCrayola = new Color32(1, 255, 205, 255);
	public static readonly Color SeaSerpent = new Color32(75, 199, 207, 255);
	public static readonly Color SealBrown = new Color32(50, 20, 20, 255);
	public static readonly Color Seashell = new Color32(255, 245, 238, 255);
	public static readonly Color SelectiveYellow = new Color32(255, 186, 0, 255);
	public static readonly Color Sepia = new Color32(112, 66, 20, 255);
	public static readonly Color Shadow = new Color32(138, 121, 93, 255);
	public static readonly Color ShadowBlue = new Color32(119, 139, 165, 255);
	public static readonly Color Shampoo = new Color32(255, 207, 241, 255);
	public static readonly Color ShamrockGreen = new Color32(0, 158, 96, 255);
	public static readonly Color SheenGreen = new Color32(143, 212, 0, 255);
	public static readonly Color ShimmeringBlush = new Color32(217, 134, 149, 255);
	public static readonly Color ShinyShamrock = new Color32(95, 167, 120, 255);
	public static readonly Color ShockingPink = new Color32(252, 15, 192, 255);
	public static readonly Color ShockingPinkCrayola = new Color32(255, 111, 255, 255);
	/// <summary>
	/// 192 in each channel is about 0.7529. It is two byte-steps lighter than GrayX11Gray's 190, as
	/// listed in the comment on DarkGrayX11.
	/// </summary>
	public static readonly Color Silver = new Color32(192, 192, 192, 255);
	public static readonly Color SilverMetallic = new Color32(170, 169, 173, 255);
	public static readonly Color SilverChalice = new Color32(172, 172, 172, 255);
	public static readonly Color SilverFoil = new Color32(175, 177, 174, 255);
	public static readonly Color SilverLakeBlue = new Color32(93, 137, 186, 255);
	public static readonly Color SilverPink = new Color32(196, 174, 173, 255);
	public static readonly Color SilverSand = new Color32(191, 193, 194, 255);
	public static readonly Color Sinopia = new Color32(203, 65, 11, 255);
	public static readonly Color SizzlingRed = new Color32(255, 56, 85, 255);
	public static readonly Color SizzlingSunrise = new Color32(255, 219, 0, 255);
	public static readonly Color Skobeloff = new Color32(0, 116, 116, 255);
	public static readonly Color SkyBlue = new Color32(135, 206, 235, 255);
	public static readonly Color SkyBlueCrayola = new Color32(118, 215, 234, 255);
	public static readonly Color SkyMagenta = new Color32(207, 113, 175, 255);
	public static readonly Color SlateBlue = new Color32(106, 90, 205, 255);
	public static readonly Color SlateGray = new Color32(112, 128, 144, 255);
	public static readonly Color SlimyGreen = new Color32(41, 150, 23, 255);
	public static readonly Color SmashedPumpkin = new Color32(255, 109, 58, 255);
	public static readonly Color Smitten = new Color32(200, 65, 134, 255);
	public static readonly Color Smoke = new Color32(115, 130, 118, 255);
	/// <summary>
	/// This field and SmokyTopaz, two lines below, have names that differ by one letter but hold
	/// different bytes: (131, 42, 34) here and (147, 61, 65) there. A misspelled reference compiles
	/// either way and silently picks the other colour.
	/// </summary>
	public static readonly Color SmokeyTopaz = new Color32(131, 42, 34, 255);
	public static readonly Color SmokyBlack = new Color32(16, 12, 8, 255);
	public static readonly Color SmokyTopaz = new Color32(147, 61, 65, 255);
	/// <summary>
	/// 255, 250 and 250 give about (1, 0.9804, 0.9804, 1). Green and blue are tied, so the hue is
	/// 0, the same as Red, with a saturation of only 5 / 255, about 0.0196.
	/// </summary>
	public static readonly Color Snow = new Color32(255, 250, 250, 255);
	public static readonly Color Soap = new Color32(206, 200, 239, 255);
	public static readonly Color SoldierGreen = new Color32(84, 90, 44, 255);
	public static readonly Color SolidPink = new Color32(137, 56, 67, 255);
	public static readonly Color SonicSilver = new Color32(117, 117, 117, 255);
	public static readonly Color SpartanCrimson = new Color32(158, 19, 22, 255);
	public static readonly Color SpaceCadet = new Color32(29, 41, 81, 255);
	public static readonly Color SpanishBistre = new Color32(128, 117, 50, 255);
	public static readonly Color SpanishBlue = new Color32(0, 112, 184, 255);
	public static readonly Color SpanishCarmine = new Color32(209, 0, 71, 255);
	public static readonly Color SpanishCrimson = new Color32(229, 26, 76, 255);
	public static readonly Color SpanishGray = new Color32(152, 152, 152, 255);
	public static readonly Color SpanishGreen = new Color32(0, 145, 80, 255);
	public static readonly Color SpanishOrange = new Color32(232, 97, 0, 255);
	public static readonly Color SpanishPink = new Color32(247, 191, 190, 255);
	public static readonly Color SpanishPurple = new Color32(102, 3, 60, 255);
	public static readonly Color SpanishRed = new Color32(230, 0, 38, 255);
	public static readonly Color SpanishViolet = new Color32(76, 40, 130, 255);
	public static readonly Color SpanishViridian = new Color32(0, 127, 92, 255);
	public static readonly Color SpanishYellow = new Color32(246, 181, 17, 255);
	public static readonly Color SpicyMix = new Color32(139, 95, 77, 255);
	public static readonly Color SpiroDiscoBall = new Color32(15, 192, 252, 255);
	public static readonly Color SpringBud = new Color32(167, 252, 0, 255);
	public static readonly Color SpringFrost = new Color32(135, 255, 42, 255);
	public static readonly Color StarCommandBlue = new Color32(0, 123, 184, 255);
	public static readonly Color SteelBlue = new Color32(70, 130, 180, 255);
	public static readonly Color SteelPink = new Color32(204, 51, 204, 255);
	public static readonly Color SteelTeal = new Color32(95, 138, 139, 255);
	public static readonly Color Stormcloud = new Color32(79, 102, 106, 255);
	public static readonly Color Straw = new Color32(228, 217, 111, 255);
	public static readonly Color Strawberry = new Color32(252, 90, 141, 255);
	public static readonly Color SugarPlum = new Color32(145, 78, 117, 255);
	public static readonly Color SunburntCyclops = new Color32(255, 64, 76, 255);
	public static readonly Color Sunglow = new Color32(255, 204, 51, 255);
	public static readonly Color Sunny = new Color32(242, 242, 122, 255);
	public static readonly Color Sunray = new Color32(227, 171, 87, 255);
	public static readonly Color SunsetOrange = new Color32(253, 94, 83, 255);
	public static readonly Color SuperPink = new Color32(207, 107, 169, 255);
	public static readonly Color SweetBrown = new Color32(168, 55, 49, 255);
	public static readonly Color Tan = new Color32(210, 180, 140, 255);
	public static readonly Color Tangelo = new Color32(249, 77, 0, 255);
	public static readonly Color Tangerine = new Color32(242, 133, 0, 255);
	public static readonly Color TartOrange = new Color32(251, 77, 70, 255);
	public static readonly Color TaupeGray = new Color32(139, 133, 137, 255);
	public static readonly Color TeaGreen = new Color32(208, 240, 192, 255);
	/// <summary>
	/// 0, 128 and 128 give about (0, 0.5020, 0.5020, 1), hex #008080. The hue is 0.5, as for Aqua
	/// and DarkCyan; only the value differs.
	/// </summary>
	public static readonly Color Teal = new Color32(0, 128, 128, 255);
	public static readonly Color TealBlue = new Color32(54, 117, 136, 255);
	public static readonly Color TealDeer = new Color32(153, 230, 179, 255);
	public static readonly Color TealGreen = new Color32(0, 130, 127, 255);
	public static readonly Color Telemagenta = new Color32(207, 52, 118, 255);
	public static readonly Color Temptress = new Color32(60, 33, 38, 255);
	/// <summary>
	/// Another accented identifier: the file must keep the accented letter in an encoding such as
	/// UTF-8, and callers must type it exactly. The bytes 205, 87 and 0 give about (0.8039, 0.3412,
	/// 0, 1).
	/// </summary>
	public static readonly Color TennéTawny = new Color32(205, 87, 0, 255);
	public static readonly Color TerraCotta = new Color32(226, 114, 91, 255);
	public static readonly Color Thistle = new Color32(216, 191, 216, 255);
	public static readonly Color TickleMePink = new Color32(252, 137, 172, 255);
	public static readonly Color TiffanyBlue = new Color32(10, 186, 181, 255);
	public static readonly Color TigersEye = new Color32(224, 141, 60, 255);
	public static readonly Color Timberwolf = new Color32(219, 215, 210, 255);
	public static readonly Color Titanium = new Color32(135, 134, 129, 255);
	public static readonly Color TitaniumYellow = new Color32(238, 230, 0, 255);
	/// <summary>
	/// 255, 99 and 71 give about (1, 0.3882, 0.2784, 1). Hue: (99 - 71) / 184 / 6 is about 0.0254.
	/// Saturation is 184 / 255, about 0.7216.
	/// </summary>
	public static readonly Color Tomato = new Color32(255, 99, 71, 255);
	public static readonly Color Toolbox = new Color32(116, 108, 192, 255);
	public static readonly Color Topaz = new Color32(255, 200, 124, 255);
	public static readonly Color TropicalRainForest = new Color32(0, 117, 94, 255);
	public static readonly Color TropicalViolet = new Color32(205, 164, 222, 255);
	public static readonly Color TrueBlue = new Color32(0, 115, 207, 255);
	public static readonly Color TuftsBlue = new Color32(62, 142, 222, 255);
	public static readonly Color Tulip = new Color32(255, 135, 141, 255);
	public static readonly Color Tumbleweed = new Color32(222, 170, 136, 255);
	public static readonly Color TurkishRose = new Color32(181, 114, 129, 255);
	/// <summary>
	/// 64, 224 and 208 give about (0.2510, 0.8784, 0.8157, 1). With green largest, the hue is 2 +
	/// (208 - 64) / 160 = 2.9, and / 6 gives about 0.4833.
	/// </summary>
	public static readonly Color Turquoise = new Color32(64, 224, 208, 255);
	public static readonly Color TurquoiseBlue = new Color32(0, 255, 239, 255);
	public static readonly Color TurquoiseGreen = new Color32(160, 214, 180, 255);
	public static readonly Color TurquoiseSurf = new Color32(0, 197, 205, 255);
	public static readonly Color TuscanRed = new Color32(124, 72, 72, 255);
	public static readonly Color Tuscany = new Color32(192, 153, 153, 255);
	public static readonly Color TwilightLavender = new Color32(138, 73, 107, 255);
	public static readonly Color UABlue = new Color32(0, 51, 170, 255);
	public static readonly Color UARed = new Color32(217, 0, 76, 255);
	public static readonly Color Ube = new Color32(136, 120, 195, 255);
	public static readonly Color UCLABlue = new Color32(83, 104, 149, 255);
	public static readonly Color UCLAGold = new Color32(255, 179, 0, 255);
	public static readonly Color UERed = new Color32(186, 0, 1, 255);
	public static readonly Color UFOGreen = new Color32(60, 208, 112, 255);
	public static readonly Color Ultramarine = new Color32(18, 10, 143, 255);
	public static readonly Color UltramarineBlue = new Color32(65, 102, 245, 255);
	public static readonly Color UltraRed = new Color32(252, 108, 133, 255);
	public static readonly Color Umber = new Color32(99, 81, 71, 255);
	public static readonly Color UnbleachedSilk = new Color32(255, 221, 202, 255);
	public static readonly Color UnitedNationsBlue = new Color32(91, 146, 229, 255);
	public static readonly Color UniversityOfCaliforniaGold = new Color32(183, 135, 39, 255);
	public static readonly Color UniversityOfTennesseeOrange = new Color32(247, 127, 0, 255);
	public static readonly Color UPMaroon = new Color32(123, 17, 19, 255);
	public static readonly Color UpsdellRed = new Color32(174, 32, 41, 255);
	public static readonly Color Urobilin = new Color32(225, 173, 33, 255);
	public static readonly Color USAFABlue = new Color32(0, 79, 152, 255);
	public static readonly Color UtahCrimson = new Color32(211, 0, 63, 255);
	/// <summary>
	/// 8 in each channel is about 0.0314. It is the darkest equal-channel entry above zero in this
	/// table apart from RichBlackFOGRA39, which is not equal-channel.
	/// </summary>
	public static readonly Color VampireBlack = new Color32(8, 8, 8, 255);
	public static readonly Color VanDykeBrown = new Color32(102, 66, 40, 255);
	public static readonly Color VanillaIce = new Color32(243, 143, 169, 255);
	public static readonly Color VegasGold = new Color32(197, 179, 88, 255);
	public static readonly Color VenetianRed = new Color32(200, 8, 21, 255);
	public static readonly Color Verdigris = new Color32(67, 179, 174, 255);
	public static readonly Color Vermilion = new Color32(217, 56, 30, 255);
	public static readonly Color VerseGreen = new Color32(24, 136, 13, 255);
	public static readonly Color VeryLightAzure = new Color32(116, 187, 251, 255);
	public static readonly Color VeryLightBlue = new Color32(102, 102, 255, 255);
	public static readonly Color VeryLightMalachiteGreen = new Color32(100, 233, 134, 255);
	public static readonly Color VeryLightTangelo = new Color32(255, 176, 119, 255);
	public static readonly Color VeryPaleOrange = new Color32(255, 223, 191, 255);
	public static readonly Color VeryPaleYellow = new Color32(255, 255, 191, 255);
	/// <summary>
	/// 127, 0 and 255 give about (0.4980, 0, 1, 1). The hue is 4 + 127 / 255 = 4.4980, and / 6
	/// gives about 0.7497, almost exactly three quarters round the circle.
	/// </summary>
	public static readonly Color VioletColorWheel = new Color32(127, 0, 255, 255);
	public static readonly Color VioletCrayola = new Color32(150, 61, 127, 255);
	public static readonly Color VioletRYB = new Color32(134, 1, 175, 255);
	public static readonly Color VioletBlue = new Color32(50, 74, 178, 255);
	public static readonly Color VioletRed = new Color32(247, 83, 148, 255);
	public static readonly Color ViolinBrown = new Color32(103, 68, 3, 255);
	public static readonly Color ViridianGreen = new Color32(0, 150, 152, 255);
	public static readonly Color VistaBlue = new Color32(124, 158, 217, 255);
	public static readonly Color VividAuburn = new Color32(146, 39, 36, 255);
	public static readonly Color VividBurgundy = new Color32(159, 29, 53, 255);
	public static readonly Color VividCerise = new Color32(218, 29, 129, 255);
	public static readonly Color VividCerulean = new Color32(0, 170, 238, 255);
	public static readonly Color VividCrimson = new Color32(204, 0, 51, 255);
	public static readonly Color VividGamboge = new Color32(255, 153, 0, 255);
	public static readonly Color VividLimeGreen = new Color32(166, 214, 8, 255);
	public static readonly Color VividMalachite = new Color32(0, 204, 51, 255);
	public static readonly Color VividMulberry = new Color32(184, 12, 227, 255);
	public static readonly Color VividOrange = new Color32(255, 95, 0, 255);
	public static readonly Color VividOrangePeel = new Color32(255, 160, 0, 255);
	public static readonly Color VividOrchid = new Color32(204, 0, 255, 255);
	public static readonly Color VividRaspberry = new Color32(255, 0, 108, 255);
	public static readonly Color VividRed = new Color32(247, 13, 26, 255);
	public static readonly Color VividRedTangelo = new Color32(223, 97, 36, 255);
	public static readonly Color VividSkyBlue = new Color32(0, 204, 255, 255);
	public static readonly Color VividTangelo = new Color32(240, 116, 39, 255);
	public static readonly Color VividTangerine = new Color32(255, 160, 137, 255);
	public static readonly Color VividVermilion = new Color32(229, 96, 36, 255);
	public static readonly Color VividViolet = new Color32(159, 0, 255, 255);
	public static readonly Color VividYellow = new Color32(255, 227, 2, 255);
	public static readonly Color Volt = new Color32(205, 255, 0, 255);
	public static readonly Color WageningenGreen = new Color32(52, 178, 51, 255);
	public static readonly Color WarmBlack = new Color32(0, 66, 66, 255);
	public static readonly Color Watermelon = new Color32(240, 92, 133, 255);
	public static readonly Color WatermelonRed = new Color32(190, 65, 71, 255);
	public static readonly Color Waterspout = new Color32(164, 244, 249, 255);
	public static readonly Color WeldonBlue = new Color32(124, 152, 171, 255);
	public static readonly Color Wenge = new Color32(100, 84, 82, 255);
	public static readonly Color Wheat = new Color32(245, 222, 179, 255);
	/// <summary>
	/// Converts to (1, 1, 1, 1), matching Unity's Color.white. ColorUtility.ToHtmlStringRGB on it
	/// gives FFFFFF. Multiplying another field by it with Color * Color leaves that field
	/// unchanged.
	/// </summary>
	public static readonly Color White = new Color32(255, 255, 255, 255);
	public static readonly Color WhiteChocolate = new Color32(237, 230, 214, 255);
	public static readonly Color WhiteCoffee = new Color32(230, 224, 212, 255);
	public static readonly Color WildBlueYonder = new Color32(162, 173, 208, 255);
	public static readonly Color WildOrchid = new Color32(212, 112, 162, 255);
	public static readonly Color WildStrawberry = new Color32(255, 67, 164, 255);
	public static readonly Color WillpowerOrange = new Color32(253, 88, 0, 255);
	public static readonly Color WindsorTan = new Color32(167, 85, 2, 255);
	public static readonly Color WineRed = new Color32(177, 18, 38, 255);
	/// <summary>
	/// 255, 0 and 124 give about (1, 0, 0.4863, 1). Red is largest and green is 0, so the hue wraps
	/// to (0 - 124) / 255 + 6 = about 5.5137, and / 6 gives about 0.9190.
	/// </summary>
	public static readonly Color WinterSky = new Color32(255, 0, 124, 255);
	public static readonly Color WinterWizard = new Color32(160, 230, 255, 255);
	public static readonly Color WintergreenDream = new Color32(86, 136, 125, 255);
	public static readonly Color Wisteria = new Color32(201, 160, 220, 255);
	public static readonly Color Xanadu = new Color32(115, 134, 120, 255);
	public static readonly Color YaleBlue = new Color32(15, 77, 146, 255);
	public static readonly Color YankeesBlue = new Color32(28, 40, 65, 255);
	/// <summary>
	/// Converts to (1, 1, 0, 1). Color.grayscale on it is 0.299 + 0.587 = 0.886, the brightest of
	/// any single- or two-channel primary in that measure.
	/// </summary>
	public static readonly Color Yellow = new Color32(255, 255, 0, 255);
	public static readonly Color YellowCrayola = new Color32(252, 232, 131, 255);
	public static readonly Color YellowMunsell = new Color32(239, 204, 0, 255);
	public static readonly Color YellowPantone = new Color32(254, 223, 0, 255);
	public static readonly Color YellowRYB = new Color32(254, 254, 51, 255);
	/// <summary>
	/// 154, 205 and 50 give about (0.6039, 0.8039, 0.1961, 1). With green largest, the hue is 2 +
	/// (50 - 154) / 155, about 1.3290, and / 6 gives about 0.2215.
	/// </summary>
	public static readonly Color YellowGreen = new Color32(154, 205, 50, 255);
	public static readonly Color YellowOrange = new Color32(255, 174, 66, 255);
	public static readonly Color YellowRose = new Color32(255, 240, 0, 255);
	/// <summary>
	/// 0, 20 and 168 give about (0, 0.0784, 0.6588, 1). The hue is 4 + (0 - 20) / 168, about
	/// 3.8810, and / 6 gives about 0.6468.
	/// </summary>
	public static readonly Color Zaffre = new Color32(0, 20, 168, 255);
	public static readonly Color ZinnwalditeBrown = new Color32(44, 22, 8, 255);
	/// <summary>
	/// The last entry, like every other, uses literal bytes only, so adding new fields after it
	/// needs no change elsewhere. A new field that reads an earlier one is also fine, since the
	/// earlier one is already set. 57, 167 and 142 give about (0.2235, 0.6549, 0.5569, 1).
	/// </summary>
	public static readonly Color Zomp = new Color32(57, 167, 142, 255);
}
