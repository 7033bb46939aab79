/*
 * Maps DXF color indices 0 to 255 to System.Drawing colors for display through one long chain of
 * equality tests. Any index outside that range gets DefaultColor. The DxfColor setter in DXF_BASE
 * calls it, so setting DxfColor also refreshes WinColor.
 */
using System.Drawing;

namespace Tools
{
	public partial class DxfReader
	{
		/// <summary>
		/// Returned for any index with no entry: negative numbers, numbers above 255, and
		/// int.MinValue, which get_int returns for unreadable text. It equals the color of index 0.
		/// </summary>
		private static Color DefaultColor => Color.FromArgb(0, 0, 0);

		/// <summary>
		/// Every entry is opaque, because Color.FromArgb with three arguments sets alpha to 255.
		/// Indices 1 and 10 give the same pure red and 0 gives (0,0,0). Index 7 gives (32,32,32)
		/// and 255 gives (255,255,255). DXF_LAYER_ENTRY passes 1, its DxfDefaultColor, and
		/// set_entity_color passes 0 when no layer matches.
		/// </summary>
		public static Color GetWinColor(int dxfColor)
		{
			// From 10 to 249, each run of ten shares one hue. In each pair the even index keeps
			// one channel at 0 and the odd index lifts it, and the pairs step brightness down from
			// 255 through 189, 129 and 104 to 79. For example, 20 gives (255,63,0), 21 gives
			// (255,191,170) and 28 gives (79,19,0). Indices 250 to 255 are greys rising from 51 to
			// 255 in each channel. The tests run in order, so index 255 matches only on the 256th
			// comparison.
			if (dxfColor == 0)
				return Color.FromArgb(0, 0, 0);//Black
			else if (dxfColor == 1)
				return Color.FromArgb(255, 0, 0);//Red
			else if (dxfColor == 2)
				return Color.FromArgb(255, 255, 0);//Yellow
			else if (dxfColor == 3)
				return Color.FromArgb(0, 255, 0);//Green
			else if (dxfColor == 4)
				return Color.FromArgb(0, 255, 255);//Cyan
			else if (dxfColor == 5)
				return Color.FromArgb(0, 0, 255);//Blue
			else if (dxfColor == 6)
				return Color.FromArgb(255, 0, 255);//Magenta
			else if (dxfColor == 7)
				return Color.FromArgb(32, 32, 32);//White
			else if (dxfColor == 8)
				return Color.FromArgb(65, 65, 65);//dark grey
			else if (dxfColor == 9)
				return Color.FromArgb(128, 128, 128);//gray
			else if (dxfColor == 10)
				return Color.FromArgb(255, 0, 0);//red
			else if (dxfColor == 11)
				return Color.FromArgb(255, 170, 170);//Light Red 
			else if (dxfColor == 12)
				return Color.FromArgb(189, 0, 0);//Red
			else if (dxfColor == 13)
				return Color.FromArgb(189, 126, 126);
			else if (dxfColor == 14)
				return Color.FromArgb(129, 0, 0);
			else if (dxfColor == 15)
				return Color.FromArgb(129, 86, 86);
			else if (dxfColor == 16)
				return Color.FromArgb(104, 0, 0);
			else if (dxfColor == 17)
				return Color.FromArgb(104, 69, 69);
			else if (dxfColor == 18)
				return Color.FromArgb(79, 0, 0);
			else if (dxfColor == 19)
				return Color.FromArgb(79, 53, 53);

			//20-29 ORANGE
			else if (dxfColor == 20)
				return Color.FromArgb(255, 63, 0);
			else if (dxfColor == 21)
				return Color.FromArgb(255, 191, 170);
			else if (dxfColor == 22)
				return Color.FromArgb(189, 46, 0);
			else if (dxfColor == 23)
				return Color.FromArgb(189, 141, 126);
			else if (dxfColor == 24)
				return Color.FromArgb(129, 31, 0);
			else if (dxfColor == 25)
				return Color.FromArgb(129, 96, 86);
			else if (dxfColor == 26)
				return Color.FromArgb(104, 25, 0);
			else if (dxfColor == 27)
				return Color.FromArgb(104, 78, 69);
			else if (dxfColor == 28)
				return Color.FromArgb(79, 19, 0);
			else if (dxfColor == 29)
				return Color.FromArgb(79, 59, 53);

			//30-39 YELLOW-ORANGE
			else if (dxfColor == 30)
				return Color.FromArgb(255, 127, 0);
			else if (dxfColor == 31)
				return Color.FromArgb(255, 212, 170);
			else if (dxfColor == 32)
				return Color.FromArgb(189, 94, 0);
			else if (dxfColor == 33)
				return Color.FromArgb(189, 157, 126);
			else if (dxfColor == 34)
				return Color.FromArgb(129, 64, 0);
			else if (dxfColor == 35)
				return Color.FromArgb(129, 107, 86);
			else if (dxfColor == 36)
				return Color.FromArgb(104, 52, 0);
			else if (dxfColor == 37)
				return Color.FromArgb(104, 86, 69);
			else if (dxfColor == 38)
				return Color.FromArgb(79, 39, 0);
			else if (dxfColor == 39)
				return Color.FromArgb(79, 66, 53);

			//40-49 YELOW
			else if (dxfColor == 40)
				return Color.FromArgb(255, 191, 0);
			else if (dxfColor == 41)
				return Color.FromArgb(255, 234, 170);
			else if (dxfColor == 42)
				return Color.FromArgb(189, 141, 0);
			else if (dxfColor == 43)
				return Color.FromArgb(189, 173, 126);
			else if (dxfColor == 44)
				return Color.FromArgb(129, 96, 0);
			else if (dxfColor == 45)
				return Color.FromArgb(129, 118, 86);
			else if (dxfColor == 46)
				return Color.FromArgb(104, 78, 0);
			else if (dxfColor == 47)
				return Color.FromArgb(104, 95, 69);
			else if (dxfColor == 48)
				return Color.FromArgb(79, 59, 0);
			else if (dxfColor == 49)
				return Color.FromArgb(79, 73, 53);

			//50-59 YELLOW-GREEN
			else if (dxfColor == 50)
				return Color.FromArgb(255, 255, 0);
			else if (dxfColor == 51)
				return Color.FromArgb(255, 255, 170);
			else if (dxfColor == 52)
				return Color.FromArgb(189, 189, 0);
			else if (dxfColor == 53)
				return Color.FromArgb(189, 189, 126);
			else if (dxfColor == 54)
				return Color.FromArgb(129, 129, 0);
			else if (dxfColor == 55)
				return Color.FromArgb(129, 129, 86);
			else if (dxfColor == 56)
				return Color.FromArgb(104, 104, 0);
			else if (dxfColor == 57)
				return Color.FromArgb(104, 104, 69);
			else if (dxfColor == 58)
				return Color.FromArgb(79, 79, 0);
			else if (dxfColor == 59)
				return Color.FromArgb(79, 79, 53);

			//60-69 GREEN-YELLOW
			else if (dxfColor == 60)
				return Color.FromArgb(191, 255, 0);
			else if (dxfColor == 61)
				return Color.FromArgb(234, 255, 170);
			else if (dxfColor == 62)
				return Color.FromArgb(141, 189, 0);
			else if (dxfColor == 63)
				return Color.FromArgb(173, 189, 126);
			else if (dxfColor == 64)
				return Color.FromArgb(96, 129, 0);
			else if (dxfColor == 65)
				return Color.FromArgb(118, 129, 86);
			else if (dxfColor == 66)
				return Color.FromArgb(78, 104, 0);
			else if (dxfColor == 67)
				return Color.FromArgb(95, 104, 69);
			else if (dxfColor == 68)
				return Color.FromArgb(59, 79, 0);
			else if (dxfColor == 69)
				return Color.FromArgb(73, 79, 53);

			//70-79 GREEN-LIGHTGreen
			else if (dxfColor == 70)
				return Color.FromArgb(127, 255, 0);
			else if (dxfColor == 71)
				return Color.FromArgb(212, 255, 170);
			else if (dxfColor == 72)
				return Color.FromArgb(94, 189, 0);
			else if (dxfColor == 73)
				return Color.FromArgb(157, 189, 126);
			else if (dxfColor == 74)
				return Color.FromArgb(64, 129, 0);
			else if (dxfColor == 75)
				return Color.FromArgb(107, 129, 86);
			else if (dxfColor == 76)
				return Color.FromArgb(52, 104, 0);
			else if (dxfColor == 77)
				return Color.FromArgb(86, 104, 69);
			else if (dxfColor == 78)
				return Color.FromArgb(39, 79, 0);
			else if (dxfColor == 79)
				return Color.FromArgb(66, 79, 53);

			//80-89 LIGHTGREEN-GREEN
			else if (dxfColor == 80)
				return Color.FromArgb(63, 255, 0);
			else if (dxfColor == 81)
				return Color.FromArgb(191, 255, 170);
			else if (dxfColor == 82)
				return Color.FromArgb(46, 189, 0);
			else if (dxfColor == 83)
				return Color.FromArgb(141, 189, 126);
			else if (dxfColor == 84)
				return Color.FromArgb(31, 129, 0);
			else if (dxfColor == 85)
				return Color.FromArgb(96, 129, 86);
			else if (dxfColor == 86)
				return Color.FromArgb(25, 104, 0);
			else if (dxfColor == 87)
				return Color.FromArgb(78, 104, 69);
			else if (dxfColor == 88)
				return Color.FromArgb(19, 79, 0);
			else if (dxfColor == 89)
				return Color.FromArgb(59, 79, 53);

			//90-99 GREEN
			else if (dxfColor == 90)
				return Color.FromArgb(0, 255, 0);
			else if (dxfColor == 91)
				return Color.FromArgb(170, 255, 170);
			else if (dxfColor == 92)
				return Color.FromArgb(0, 189, 0);
			else if (dxfColor == 93)
				return Color.FromArgb(126, 189, 126);
			else if (dxfColor == 94)
				return Color.FromArgb(0, 129, 0);
			else if (dxfColor == 95)
				return Color.FromArgb(86, 129, 86);
			else if (dxfColor == 96)
				return Color.FromArgb(0, 104, 0);
			else if (dxfColor == 97)
				return Color.FromArgb(69, 104, 69);
			else if (dxfColor == 98)
				return Color.FromArgb(0, 79, 0);
			else if (dxfColor == 99)
				return Color.FromArgb(53, 79, 53);

			//100-109 GREEN-BLUEGREEN
			else if (dxfColor == 100)
				return Color.FromArgb(0, 255, 63);
			else if (dxfColor == 101)
				return Color.FromArgb(170, 255, 191);
			else if (dxfColor == 102)
				return Color.FromArgb(0, 189, 46);
			else if (dxfColor == 103)
				return Color.FromArgb(126, 189, 141);
			else if (dxfColor == 104)
				return Color.FromArgb(0, 129, 31);
			else if (dxfColor == 105)
				return Color.FromArgb(86, 129, 96);
			else if (dxfColor == 106)
				return Color.FromArgb(0, 104, 25);
			else if (dxfColor == 107)
				return Color.FromArgb(69, 104, 78);
			else if (dxfColor == 108)
				return Color.FromArgb(0, 79, 19);
			else if (dxfColor == 109)
				return Color.FromArgb(53, 79, 59);

			//110-119 BLUEGREEN
			else if (dxfColor == 110)
				return Color.FromArgb(0, 255, 127);
			else if (dxfColor == 111)
				return Color.FromArgb(170, 255, 212);
			else if (dxfColor == 112)
				return Color.FromArgb(0, 189, 94);
			else if (dxfColor == 113)
				return Color.FromArgb(126, 189, 157);
			else if (dxfColor == 114)
				return Color.FromArgb(0, 129, 64);
			else if (dxfColor == 115)
				return Color.FromArgb(86, 129, 107);
			else if (dxfColor == 116)
				return Color.FromArgb(0, 104, 52);
			else if (dxfColor == 117)
				return Color.FromArgb(69, 104, 86);
			else if (dxfColor == 118)
				return Color.FromArgb(0, 79, 39);
			else if (dxfColor == 119)
				return Color.FromArgb(53, 79, 66);

			//120-129 BLUEGREEN-CYAN
			else if (dxfColor == 120)
				return Color.FromArgb(0, 255, 191);
			else if (dxfColor == 121)
				return Color.FromArgb(170, 255, 234);
			else if (dxfColor == 122)
				return Color.FromArgb(0, 189, 141);
			else if (dxfColor == 123)
				return Color.FromArgb(126, 189, 173);
			else if (dxfColor == 124)
				return Color.FromArgb(0, 129, 96);
			else if (dxfColor == 125)
				return Color.FromArgb(86, 129, 118);
			else if (dxfColor == 126)
				return Color.FromArgb(0, 104, 78);
			else if (dxfColor == 127)
				return Color.FromArgb(69, 104, 95);
			else if (dxfColor == 128)
				return Color.FromArgb(0, 79, 59);
			else if (dxfColor == 129)
				return Color.FromArgb(53, 79, 73);

			//130-139 CYAN
			else if (dxfColor == 130)
				return Color.FromArgb(0, 255, 255);
			else if (dxfColor == 131)
				return Color.FromArgb(170, 255, 255);
			else if (dxfColor == 132)
				return Color.FromArgb(0, 189, 189);
			else if (dxfColor == 133)
				return Color.FromArgb(126, 189, 189);
			else if (dxfColor == 134)
				return Color.FromArgb(0, 129, 129);
			else if (dxfColor == 135)
				return Color.FromArgb(86, 129, 129);
			else if (dxfColor == 136)
				return Color.FromArgb(0, 104, 104);
			else if (dxfColor == 137)
				return Color.FromArgb(69, 104, 104);
			else if (dxfColor == 138)
				return Color.FromArgb(0, 79, 79);
			else if (dxfColor == 139)
				return Color.FromArgb(53, 79, 79);

			//140-149 CYAN-BLUE
			else if (dxfColor == 140)
				return Color.FromArgb(0, 191, 255);
			else if (dxfColor == 141)
				return Color.FromArgb(170, 234, 255);
			else if (dxfColor == 142)
				return Color.FromArgb(0, 141, 189);
			else if (dxfColor == 143)
				return Color.FromArgb(126, 173, 189);
			else if (dxfColor == 144)
				return Color.FromArgb(0, 96, 129);
			else if (dxfColor == 145)
				return Color.FromArgb(86, 118, 129);
			else if (dxfColor == 146)
				return Color.FromArgb(0, 78, 104);
			else if (dxfColor == 147)
				return Color.FromArgb(69, 95, 104);
			else if (dxfColor == 148)
				return Color.FromArgb(0, 59, 79);
			else if (dxfColor == 149)
				return Color.FromArgb(53, 73, 79);

			//150-159 BLUE-CYAN
			else if (dxfColor == 150)
				return Color.FromArgb(0, 127, 255);
			else if (dxfColor == 151)
				return Color.FromArgb(170, 212, 255);
			else if (dxfColor == 152)
				return Color.FromArgb(0, 94, 189);
			else if (dxfColor == 153)
				return Color.FromArgb(126, 157, 189);
			else if (dxfColor == 154)
				return Color.FromArgb(0, 64, 129);
			else if (dxfColor == 155)
				return Color.FromArgb(86, 107, 129);
			else if (dxfColor == 156)
				return Color.FromArgb(0, 52, 104);
			else if (dxfColor == 157)
				return Color.FromArgb(69, 86, 104);
			else if (dxfColor == 158)
				return Color.FromArgb(0, 39, 79);
			else if (dxfColor == 159)
				return Color.FromArgb(53, 66, 79);

			//160-169 BLUE
			else if (dxfColor == 160)
				return Color.FromArgb(0, 63, 255);
			else if (dxfColor == 161)
				return Color.FromArgb(170, 191, 255);
			else if (dxfColor == 162)
				return Color.FromArgb(0, 46, 189);
			else if (dxfColor == 163)
				return Color.FromArgb(126, 141, 189);
			else if (dxfColor == 164)
				return Color.FromArgb(0, 31, 129);
			else if (dxfColor == 165)
				return Color.FromArgb(86, 96, 129);
			else if (dxfColor == 166)
				return Color.FromArgb(0, 25, 104);
			else if (dxfColor == 167)
				return Color.FromArgb(69, 78, 104);
			else if (dxfColor == 168)
				return Color.FromArgb(0, 19, 79);
			else if (dxfColor == 169)
				return Color.FromArgb(53, 59, 79);

			//170-179 BLUE
			else if (dxfColor == 170)
				return Color.FromArgb(0, 0, 255);
			else if (dxfColor == 171)
				return Color.FromArgb(170, 170, 255);
			else if (dxfColor == 172)
				return Color.FromArgb(0, 0, 189);
			else if (dxfColor == 173)
				return Color.FromArgb(126, 126, 189);
			else if (dxfColor == 174)
				return Color.FromArgb(0, 0, 129);
			else if (dxfColor == 175)
				return Color.FromArgb(86, 86, 129);
			else if (dxfColor == 176)
				return Color.FromArgb(0, 0, 104);
			else if (dxfColor == 177)
				return Color.FromArgb(69, 69, 104);
			else if (dxfColor == 178)
				return Color.FromArgb(0, 0, 79);
			else if (dxfColor == 179)
				return Color.FromArgb(53, 53, 79);

			//180-189 BLUE-MAGENTA
			else if (dxfColor == 180)
				return Color.FromArgb(63, 0, 255);
			else if (dxfColor == 181)
				return Color.FromArgb(191, 170, 255);
			else if (dxfColor == 182)
				return Color.FromArgb(46, 0, 189);
			else if (dxfColor == 183)
				return Color.FromArgb(141, 126, 189);
			else if (dxfColor == 184)
				return Color.FromArgb(31, 0, 129);
			else if (dxfColor == 185)
				return Color.FromArgb(96, 86, 129);
			else if (dxfColor == 186)
				return Color.FromArgb(25, 0, 104);
			else if (dxfColor == 187)
				return Color.FromArgb(78, 69, 104);
			else if (dxfColor == 188)
				return Color.FromArgb(19, 0, 79);
			else if (dxfColor == 189)
				return Color.FromArgb(59, 53, 79);

			//190-199 BLUE-MAGENTA
			else if (dxfColor == 190)
				return Color.FromArgb(127, 0, 255);
			else if (dxfColor == 191)
				return Color.FromArgb(212, 170, 255);
			else if (dxfColor == 192)
				return Color.FromArgb(94, 0, 189);
			else if (dxfColor == 193)
				return Color.FromArgb(157, 126, 189);
			else if (dxfColor == 194)
				return Color.FromArgb(64, 0, 129);
			else if (dxfColor == 195)
				return Color.FromArgb(107, 86, 129);
			else if (dxfColor == 196)
				return Color.FromArgb(52, 0, 104);
			else if (dxfColor == 197)
				return Color.FromArgb(86, 69, 104);
			else if (dxfColor == 198)
				return Color.FromArgb(39, 0, 79);
			else if (dxfColor == 199)
				return Color.FromArgb(66, 53, 79);

			//200-209 MAGENTA-BLUE
			else if (dxfColor == 200)
				return Color.FromArgb(191, 0, 255);
			else if (dxfColor == 201)
				return Color.FromArgb(234, 170, 255);
			else if (dxfColor == 202)
				return Color.FromArgb(141, 0, 189);
			else if (dxfColor == 203)
				return Color.FromArgb(173, 126, 189);
			else if (dxfColor == 204)
				return Color.FromArgb(96, 0, 129);
			else if (dxfColor == 205)
				return Color.FromArgb(118, 86, 129);
			else if (dxfColor == 206)
				return Color.FromArgb(78, 0, 104);
			else if (dxfColor == 207)
				return Color.FromArgb(95, 69, 104);
			else if (dxfColor == 208)
				return Color.FromArgb(59, 0, 79);
			else if (dxfColor == 209)
				return Color.FromArgb(73, 53, 79);

			//210-219 MAGENTA
			else if (dxfColor == 210)
				return Color.FromArgb(255, 0, 255);
			else if (dxfColor == 211)
				return Color.FromArgb(255, 170, 255);
			else if (dxfColor == 212)
				return Color.FromArgb(189, 0, 189);
			else if (dxfColor == 213)
				return Color.FromArgb(189, 126, 189);
			else if (dxfColor == 214)
				return Color.FromArgb(129, 0, 129);
			else if (dxfColor == 215)
				return Color.FromArgb(129, 86, 129);
			else if (dxfColor == 216)
				return Color.FromArgb(104, 0, 104);
			else if (dxfColor == 217)
				return Color.FromArgb(104, 69, 104);
			else if (dxfColor == 218)
				return Color.FromArgb(79, 0, 79);
			else if (dxfColor == 219)
				return Color.FromArgb(79, 53, 79);

			//220-229 MAGENTA-RED
			else if (dxfColor == 220)
				return Color.FromArgb(255, 0, 191);
			else if (dxfColor == 221)
				return Color.FromArgb(255, 170, 234);
			else if (dxfColor == 222)
				return Color.FromArgb(189, 0, 141);
			else if (dxfColor == 223)
				return Color.FromArgb(189, 126, 173);
			else if (dxfColor == 224)
				return Color.FromArgb(129, 0, 96);
			else if (dxfColor == 225)
				return Color.FromArgb(129, 86, 118);
			else if (dxfColor == 226)
				return Color.FromArgb(104, 0, 78);
			else if (dxfColor == 227)
				return Color.FromArgb(104, 69, 95);
			else if (dxfColor == 228)
				return Color.FromArgb(79, 0, 59);
			else if (dxfColor == 229)
				return Color.FromArgb(79, 53, 73);
			//230-239 RED-MAGENTA
			else if (dxfColor == 230)
				return Color.FromArgb(255, 0, 127);
			else if (dxfColor == 231)
				return Color.FromArgb(255, 170, 212);
			else if (dxfColor == 232)
				return Color.FromArgb(189, 0, 94);
			else if (dxfColor == 233)
				return Color.FromArgb(189, 126, 157);
			else if (dxfColor == 234)
				return Color.FromArgb(129, 0, 64);
			else if (dxfColor == 235)
				return Color.FromArgb(129, 86, 107);
			else if (dxfColor == 236)
				return Color.FromArgb(104, 0, 52);
			else if (dxfColor == 237)
				return Color.FromArgb(104, 69, 86);
			else if (dxfColor == 238)
				return Color.FromArgb(79, 0, 39);
			else if (dxfColor == 239)
				return Color.FromArgb(79, 53, 66);

			//240-249 RED-MAGENTA					
			else if (dxfColor == 240)
				return Color.FromArgb(255, 0, 63);
			else if (dxfColor == 241)
				return Color.FromArgb(255, 170, 191);
			else if (dxfColor == 242)
				return Color.FromArgb(189, 0, 46);
			else if (dxfColor == 243)
				return Color.FromArgb(189, 126, 141);
			else if (dxfColor == 244)
				return Color.FromArgb(129, 0, 31);
			else if (dxfColor == 245)
				return Color.FromArgb(129, 86, 96);
			else if (dxfColor == 246)
				return Color.FromArgb(104, 0, 25);
			else if (dxfColor == 247)
				return Color.FromArgb(104, 69, 78);
			else if (dxfColor == 248)
				return Color.FromArgb(79, 0, 19);
			else if (dxfColor == 249)
				return Color.FromArgb(79, 53, 59);

			//250-255 GRAYS					
			else if (dxfColor == 250)
				return Color.FromArgb(51, 51, 51);
			else if (dxfColor == 251)
				return Color.FromArgb(80, 80, 80);
			else if (dxfColor == 252)
				return Color.FromArgb(105, 105, 105);
			else if (dxfColor == 253)
				return Color.FromArgb(130, 130, 130);
			else if (dxfColor == 254)
				return Color.FromArgb(190, 190, 190);
			else if (dxfColor == 255)
				return Color.FromArgb(255, 255, 255);
			else return DefaultColor;
		}
	}
}
