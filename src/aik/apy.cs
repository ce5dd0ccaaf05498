/*
 * Decodes one block of bytes from Base64 when the type is first initialized, then hands out
 * strings cut from that block on demand. Each accessor pairs a fixed cache slot with a fixed byte
 * offset and length. On the first call the slot is null, so Load decodes that slice as UTF-8,
 * writes the result into the slot and returns it. Later calls return the stored string without
 * decoding again. The byte array, the cache and the accessors are all static, so one cache is
 * shared by every caller in the process. No lock guards it: concurrent first calls for one slot
 * can each decode and write that slot, and the last write stands.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace aik
{
    [StructLayout (LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class apy
    {
        /// <summary>
        /// The pieces are joined into one string before a single FromBase64String call, so the
        /// boundaries between pieces carry no meaning, and the empty piece adds nothing. The
        /// offsets passed to Load index into the decoded bytes, not into the Base64 text. This
        /// initializer runs during type initialization. If the joined text is not valid Base64, the
        /// FormatException surfaces as a TypeInitializationException on first use of any static
        /// member. The field is internal and mutable, so replacing the array or its bytes changes
        /// what later first calls decode.
        /// </summary>
        internal static byte[] data = Convert.FromBase64String (string.Concat ("Dg0HBgMlHgcKAx0XEAEXJT0ASzIcHSseCgUHHhIHHSC9+/0i", "vfr5XxUICxohAg==", "", "QGpEDAIIGzAbDUIZFQcCJx0FPwoODUYHGRwwJ0cBGg8wNTkJPTw4Eg==", "9P/xECAcET84MzgYKDEsEDExJD0oCT36/TOcvbU9+797Jj8uGCI2LDI4", "QrDPafHj8Gbg3e9n7+Tqb+bn4Wbw3+Xi67/v6O7q4fHx7Ore5fO2PxQm", "OAZnPxIWD2U3RSEILw4GP0Y2KQU/SiQKPw4xCDYIR08wPT0cDxsYCg==", "InFjESUfNSoOMzEPQ2cfLSs7LxwCLjAkESsUI+us2enxOQkyHgMUHRA6", "r+jvFy8kKCM6ExsBHBwe9tvn4t1vhG9Z99n4++fJuvX5GzwCEgwjJBcH", "BnxXQRoHKyQGDDwhCUMWKQEVWAkcBDQ8OhgKG0kBDSMTBwEnK0glCkg3", "LTw9Rw==", "UBYQHyY6IUErClUrDDsvCiYHKBU0MAs2NiADEjUaPSpGASo9NyQ7KCs1", "RgYYBy1eBzguJi5bJEgFYhohWkMmKCxlBBAkFUUrUwZpRTgpEHFnCQoq", "MAcLLQdmUzEVNjcWRBcZGEABEyg8DDsdFUMiGggQMAotBBwgPzw7JTIo", "66Lu6u6y+qGo6vPzpaLv5aLv4fWj6P0rJjomEB4dHhsaUA05ABIIN0tF", "HRMxBA==", "DA4pKjc9Cg==", "BgJaf09zWo234Z3mXydW757cTw==", "IS4rYSEsOyZXR2lBVkQsPUtX", "S5PL5QZM2s6Q3Q09DTLcVBYl2t4=", "fHV0fg==", "SlJxW2x/Zg==", "RytCDSIsKEw8KBstPB1BMiYzAys7LW9hOhAKOSYAIDB4EC4GMHkHNg==", "TwdcV1FRH0coLS8NJDFxesKcsu7V2s/l0eLC2N/Y6tVQJRlWWlY0GytT", "SH8GHCRNWVxFFA==", "KiIHUlx8CH1/Y38KHH0qKxk0I3xfen8MQQwvGws9GQtafzhBOV9/NSw3QQ==", "CBsBAB9/VRETExwXIRkCD31EHhsXOTseSls7EB8hMRQiHUE8CRcWQUMZ", "csvZpPrP5OHeyOWmxPXNqfOmrps=", "UWN5Fn9A", "bnVZEytIND4L", "RHJbJz44Awsd", "EAYCHwUNBg==", "OBw5HB5tbyIUKx4tXTU=", "1jGxadua1YOhicOhmsys2ke4", "Y3JKJVNr", "ESIPCSdzfEE7fyAMCDFzcw8X", "CA8BASZ4fEI9c3IEASt/c0UYIg==", "FAQ/EQ==", "BxABNn9vXBwocX8QDzt1fDYD", "IQEEHzgIJXh7cBwBGT4+JAw=", "VmtZLyIgQCd8JQ==", "RXhJJSkiWiRdJQ==", "AH5pQjE1ITx1JQ==", "C3RqRzk3KV5zJQ==", "AH51Vj8rKnF0JQ==", "B3lqRzg3KFV0JQ==", "YmhZLyIgQEZ7JQ==", "cmhJKiAkWCV4JQ==", "IW5uRDU9LVl0JQ==", "FG1GMT85HVR0JQ==", "b2B7XnRkXn53Yw==", "OC0hMD9/Ih07IScpLjYxfzo+", "KTw/ORgsOigibyA9", "fHJFQRF7Hw==", "EWtXQB17UHl7XQ==", "NysgLXgpLjo=", "HzU6NA==", "IygxHSU6Jww=", "Jik3IB4JPzY1IQ==", "LB81Lx4JPzY1IQ==", "F2IOIQ4/FQccHB8A", "IB4jER8EOhYaIz5Xbg==", "JxsxNCU5YhF9ZTQ=", "FC99YhR5JAV/ZhB3Gw==", "JC99YgUvNxRyPSI=", "KSEGAAIUISpwMTojOQ==", "DxI2DgJwMxQuJ3w3Exk=", "BTMxHBspIWl0ATkpETR7AAc=", "JzU+AQEtMzseJDwuI2U2ACoHDSA=", "CSspGhclYXcyOyItYWI=", "VzceKgMVJSo4ITI=", "ZVsDGTw8DjUScGR7", "YmVVABU1Ay8pEWc=", "VhgzADMAAgA7KhoZVw==", "IRAGNiAhInI5NS8RECslADw0", "EhR9ZXELOyAYfj91LBcDNC84Ny0u", "WnpYfktgXk5TWX9/dg==", "Y0hYexV8ZVg=", "D31GVQ==", "JQIrCzw9WjoDMVhFPUI2HCg3HDs5", "VxQQMAAzGzNEWj82KCcPVTESIEU=", "aX9OEEFCBBhi", "XGxLc2UMJy5SPQ==", "EH1gXQ==", "FkROfhB/XQ==", "Q0FTRHp1QAdP", "FH1mDWA5IjQ8VhBr", "KnxdB0YRP3lUV0RsQ2s=", "BTg2c20WGAgnJGIZNDYf", "Nwk1Gnk+NAtSM3w9NyA=", "Ii0yICAlJzVHRnUS", "AhcCIwdjZnlOKHsw", "OSc/K3gxMylDfQ==", "OSc/K3g/PyJBGncyOyk=", "VA8AGzE3MmUTLnk0KQ==", "Nxg2LX42BG82IWozIDE=", "HA84IB00NhR6PyEsfSEkPA==", "KRg7LiIyBQMkPCZVOiA=", "OBgvNzorNgk6Pmo6PCEpICItOys3", "UW5ZWXtkQk9zcQ==", "DHIFGnN+cmJ3Dg==", "AkRETglyIyg9Im99Jg==", "UxhDBAx2dWR3Dg==", "P39oQjE1TDdxXg==", "QBgXc0EjKSBTY3UwO1w=", "FgM9bnE6Fk9wBC03CyEiPQ==", "XEIbIntBQWlmCwpdO35/"));
        /// <summary>
        /// Holds one slot per accessor, indexed 0 to 375, all null at start; a null slot means the
        /// string has not been decoded yet. A new accessor needs a free index below the array's
        /// length. Otherwise its lookup throws IndexOutOfRangeException before Load ever runs.
        /// </summary>
        internal static string[] cache = new string [376];
        /// <summary>
        /// Returns the same array object, not a copy, so a caller can see which strings have been
        /// decoded so far. Any slot a caller sets through it is what the matching accessor returns
        /// from then on. Setting a slot back to null makes the next call decode it again.
        /// </summary>
        internal static string[] czy => cache;
        /// <summary>
        /// Decodes bytes offset through offset + length − 1 of data, stores the string under index
        /// and returns it. It does no bounds checks of its own. A slice that runs past the end of
        /// data makes GetString throw ArgumentOutOfRangeException, and an index outside 0..375
        /// throws on the cache write. In either case nothing is cached, so the next call tries
        /// again.
        /// </summary>
        private static string Load (int index, int offset, int length)
        {
            // Length counts bytes, not characters, so a slice that holds multi-byte UTF-8
            // sequences yields fewer chars than its length. Bytes that do not form valid UTF-8
            // come out as the U+FFFD replacement character instead of throwing.
            string @string = System.Text.Encoding.UTF8.GetString (data, offset, length);
            // The write happens only after decoding finishes, so a slot never holds a partial
            // string. It overwrites the slot unconditionally, which is how a second concurrent
            // first call replaces the first call's result with a string decoded from the same
            // bytes.
            cache[index] = @string;
            return @string;
        }
        /// <summary>
        /// Passes its three arguments unchanged to Load in the same order (slot, byte offset, byte
        /// length), so it decodes and caches exactly as Load does.
        /// </summary>
        private static string czz (int index, int offset, int length) => Load (index, offset, length);
        /// <summary>
        /// On the first call slot 0 is empty, so Load(0, 0, 9) decodes bytes 0 through 8 and stores
        /// the result in slot 0. Every later call finds the slot non-null and returns that same
        /// string object without reading data.
        /// </summary>
        public static string A() => cache[0] ?? Load(0, 0, 9);
        /// <summary>
        /// Takes bytes 9 through 17, so this slice starts right where the previous 9-byte slice
        /// ends. The same back-to-back layout continues with (18, 8) and then 26. The slot number
        /// still matches the accessor's position: the second accessor uses slot 1.
        /// </summary>
        public static string a() => cache[1] ?? Load(1, 9, 9);
        public static string B() => cache[2] ?? Load(2, 18, 8);
        public static string b() => cache[3] ?? Load(3, 26, 12);
        public static string C() => cache[4] ?? Load(4, 38, 8);
        public static string c() => cache[5] ?? Load(5, 46, 6);
        public static string D() => cache[6] ?? Load(6, 52, 9);
        public static string d() => cache[7] ?? Load(7, 61, 8);
        public static string E() => cache[8] ?? Load(8, 69, 5);
        public static string e() => cache[9] ?? Load(9, 74, 5);
        public static string F() => cache[10] ?? Load(10, 79, 7);
        public static string f() => cache[11] ?? Load(11, 86, 8);
        public static string G() => cache[12] ?? Load(12, 94, 6);
        public static string g() => cache[13] ?? Load(13, 100, 6);
        public static string H() => cache[14] ?? Load(14, 106, 5);
        public static string h() => cache[15] ?? Load(15, 111, 6);
        public static string I() => cache[16] ?? Load(16, 117, 6);
        public static string i() => cache[17] ?? Load(17, 123, 8);
        public static string J() => cache[18] ?? Load(18, 131, 9);
        public static string j() => cache[19] ?? Load(19, 140, 13);
        public static string K() => cache[20] ?? Load(20, 153, 14);
        public static string k() => cache[21] ?? Load(21, 167, 14);
        public static string L() => cache[22] ?? Load(22, 181, 12);
        public static string l() => cache[23] ?? Load(23, 193, 14);
        public static string M() => cache[24] ?? Load(24, 207, 12);
        public static string m() => cache[25] ?? Load(25, 219, 11);
        /// <summary>
        /// Takes a 19-byte slice, bytes 230 through 248, and the next accessor starts at 249 = 230
        /// + 19. Offsets are literal numbers, not computed from the lengths. Lengthening this slice
        /// would make it overlap the next one rather than push the next one along.
        /// </summary>
        public static string N() => cache[26] ?? Load(26, 230, 19);
        public static string n() => cache[27] ?? Load(27, 249, 13);
        public static string O() => cache[28] ?? Load(28, 262, 13);
        public static string o() => cache[29] ?? Load(29, 275, 17);
        public static string P() => cache[30] ?? Load(30, 292, 10);
        public static string p() => cache[31] ?? Load(31, 302, 13);
        public static string Q() => cache[32] ?? Load(32, 315, 16);
        public static string q() => cache[33] ?? Load(33, 331, 15);
        public static string R() => cache[34] ?? Load(34, 346, 12);
        public static string r() => cache[35] ?? Load(35, 358, 12);
        public static string S() => cache[36] ?? Load(36, 370, 14);
        public static string s() => cache[37] ?? Load(37, 384, 15);
        public static string T() => cache[38] ?? Load(38, 399, 13);
        public static string t() => cache[39] ?? Load(39, 412, 13);
        public static string U() => cache[40] ?? Load(40, 425, 12);
        public static string u() => cache[41] ?? Load(41, 437, 13);
        public static string V() => cache[42] ?? Load(42, 450, 13);
        public static string v() => cache[43] ?? Load(43, 463, 15);
        public static string W() => cache[44] ?? Load(44, 478, 20);
        public static string w() => cache[45] ?? Load(45, 498, 21);
        public static string X() => cache[46] ?? Load(46, 519, 21);
        public static string x() => cache[47] ?? Load(47, 540, 19);
        public static string Y() => cache[48] ?? Load(48, 559, 21);
        public static string y() => cache[49] ?? Load(49, 580, 19);
        public static string Z() => cache[50] ?? Load(50, 599, 18);
        public static string z() => cache[51] ?? Load(51, 617, 21);
        /// <summary>
        /// The two-letter accessor names start here. The slot index keeps counting on from 51, and
        /// the byte offset continues from the previous slice: 617 + 21 = 638.
        /// </summary>
        public static string aA() => cache[52] ?? Load(52, 638, 8);
        public static string aa() => cache[53] ?? Load(53, 646, 8);
        public static string aB() => cache[54] ?? Load(54, 654, 8);
        public static string ab() => cache[55] ?? Load(55, 662, 8);
        public static string aC() => cache[56] ?? Load(56, 670, 7);
        public static string ac() => cache[57] ?? Load(57, 677, 8);
        public static string aD() => cache[58] ?? Load(58, 685, 11);
        public static string ad() => cache[59] ?? Load(59, 696, 11);
        public static string aE() => cache[60] ?? Load(60, 707, 14);
        public static string ae() => cache[61] ?? Load(61, 721, 7);
        public static string aF() => cache[62] ?? Load(62, 728, 9);
        public static string af() => cache[63] ?? Load(63, 737, 6);
        public static string aG() => cache[64] ?? Load(64, 743, 15);
        public static string ag() => cache[65] ?? Load(65, 758, 13);
        public static string aH() => cache[66] ?? Load(66, 771, 17);
        public static string ah() => cache[67] ?? Load(67, 788, 17);
        public static string aI() => cache[68] ?? Load(68, 805, 14);
        public static string ai() => cache[69] ?? Load(69, 819, 10);
        public static string aJ() => cache[70] ?? Load(70, 829, 17);
        public static string aj() => cache[71] ?? Load(71, 846, 20);
        public static string aK() => cache[72] ?? Load(72, 866, 23);
        public static string ak() => cache[73] ?? Load(73, 889, 20);
        public static string aL() => cache[74] ?? Load(74, 909, 17);
        public static string al() => cache[75] ?? Load(75, 926, 13);
        public static string aM() => cache[76] ?? Load(76, 939, 19);
        public static string am() => cache[77] ?? Load(77, 958, 20);
        public static string aN() => cache[78] ?? Load(78, 978, 15);
        public static string an() => cache[79] ?? Load(79, 993, 14);
        public static string aO() => cache[80] ?? Load(80, 1007, 12);
        public static string ao() => cache[81] ?? Load(81, 1019, 11);
        public static string aP() => cache[82] ?? Load(82, 1030, 14);
        public static string ap() => cache[83] ?? Load(83, 1044, 15);
        public static string aQ() => cache[84] ?? Load(84, 1059, 22);
        public static string aq() => cache[85] ?? Load(85, 1081, 15);
        public static string aR() => cache[86] ?? Load(86, 1096, 10);
        public static string ar() => cache[87] ?? Load(87, 1106, 10);
        public static string aS() => cache[88] ?? Load(88, 1116, 12);
        /// <summary>
        /// The @ prefix lets the C# keyword as serve as a method name; callers write apy.@as().
        /// </summary>
        public static string @as() => cache[89] ?? Load(89, 1128, 14);
        public static string aT() => cache[90] ?? Load(90, 1142, 17);
        public static string at() => cache[91] ?? Load(91, 1159, 22);
        public static string aU() => cache[92] ?? Load(92, 1181, 12);
        public static string au() => cache[93] ?? Load(93, 1193, 16);
        public static string aV() => cache[94] ?? Load(94, 1209, 13);
        public static string av() => cache[95] ?? Load(95, 1222, 13);
        public static string aW() => cache[96] ?? Load(96, 1235, 14);
        public static string aw() => cache[97] ?? Load(97, 1249, 15);
        public static string aX() => cache[98] ?? Load(98, 1264, 14);
        public static string ax() => cache[99] ?? Load(99, 1278, 12);
        public static string aY() => cache[100] ?? Load(100, 1290, 7);
        /// <summary>
        /// Takes only two bytes, 1297 and 1298. The result has two characters if each byte is a
        /// single-byte UTF-8 character, or one character if together they form a two-byte sequence.
        /// </summary>
        public static string ay() => cache[101] ?? Load(101, 1297, 2);
        public static string aZ() => cache[102] ?? Load(102, 1299, 2);
        /// <summary>
        /// Takes 37 bytes starting at 1301 and ending at 1337, so the next slice at 1338 follows
        /// directly.
        /// </summary>
        public static string az() => cache[103] ?? Load(103, 1301, 37);
        public static string BA() => cache[104] ?? Load(104, 1338, 15);
        public static string Ba() => cache[105] ?? Load(105, 1353, 5);
        public static string BB() => cache[106] ?? Load(106, 1358, 16);
        public static string Bb() => cache[107] ?? Load(107, 1374, 38);
        public static string BC() => cache[108] ?? Load(108, 1412, 2);
        public static string Bc() => cache[109] ?? Load(109, 1414, 27);
        public static string BD() => cache[110] ?? Load(110, 1441, 23);
        public static string Bd() => cache[111] ?? Load(111, 1464, 52);
        public static string BE() => cache[112] ?? Load(112, 1516, 54);
        public static string Be() => cache[113] ?? Load(113, 1570, 62);
        /// <summary>
        /// Takes a one-byte slice, byte 1632, which decodes to exactly one character. A byte of
        /// 0x80 or above is never valid UTF-8 on its own, so in that case the character is U+FFFD.
        /// </summary>
        public static string BF() => cache[114] ?? Load(114, 1632, 1);
        public static string Bf() => cache[115] ?? Load(115, 1633, 5);
        public static string BG() => cache[116] ?? Load(116, 1638, 12);
        public static string Bg() => cache[117] ?? Load(117, 1650, 9);
        public static string BH() => cache[118] ?? Load(118, 1659, 1);
        public static string Bh() => cache[119] ?? Load(119, 1660, 33);
        public static string BI() => cache[120] ?? Load(120, 1693, 30);
        public static string Bi() => cache[121] ?? Load(121, 1723, 25);
        public static string BJ() => cache[122] ?? Load(122, 1748, 27);
        public static string Bj() => cache[123] ?? Load(123, 1775, 1);
        public static string BK() => cache[124] ?? Load(124, 1776, 3);
        public static string Bk() => cache[125] ?? Load(125, 1779, 2);
        public static string BL() => cache[126] ?? Load(126, 1781, 16);
        public static string Bl() => cache[127] ?? Load(127, 1797, 59);
        /// <summary>
        /// A length of 0 makes GetString return an empty string. That string is non-null, so after
        /// the first call slot 128 counts as filled and Load is not called for it again.
        /// </summary>
        public static string BM() => cache[128] ?? Load(128, 1856, 0);
        /// <summary>
        /// Shares offset 1856 with the zero-length slice before it. That slice takes no bytes, so
        /// this one still starts exactly where the 59-byte slice at 1797 ends: 1797 + 59 = 1856.
        /// </summary>
        public static string Bm() => cache[129] ?? Load(129, 1856, 6);
        public static string BN() => cache[130] ?? Load(130, 1862, 4);
        public static string Bn() => cache[131] ?? Load(131, 1866, 5);
        public static string BO() => cache[132] ?? Load(132, 1871, 5);
        public static string Bo() => cache[133] ?? Load(133, 1876, 4);
        public static string BP() => cache[134] ?? Load(134, 1880, 15);
        public static string Bp() => cache[135] ?? Load(135, 1895, 18);
        public static string BQ() => cache[136] ?? Load(136, 1913, 14);
        public static string Bq() => cache[137] ?? Load(137, 1927, 11);
        public static string BR() => cache[138] ?? Load(138, 1938, 12);
        public static string Br() => cache[139] ?? Load(139, 1950, 2);
        public static string BS() => cache[140] ?? Load(140, 1952, 3);
        public static string Bs() => cache[141] ?? Load(141, 1955, 7);
        public static string BT() => cache[142] ?? Load(142, 1962, 4);
        public static string Bt() => cache[143] ?? Load(143, 1966, 11);
        /// <summary>
        /// Starts a run of 29 accessors, slots 144 through 172, that each take exactly 7 bytes.
        /// Their offsets step by 7, from 1977 up to 2173.
        /// </summary>
        public static string BU() => cache[144] ?? Load(144, 1977, 7);
        public static string Bu() => cache[145] ?? Load(145, 1984, 7);
        public static string BV() => cache[146] ?? Load(146, 1991, 7);
        public static string Bv() => cache[147] ?? Load(147, 1998, 7);
        public static string BW() => cache[148] ?? Load(148, 2005, 7);
        public static string Bw() => cache[149] ?? Load(149, 2012, 7);
        public static string BX() => cache[150] ?? Load(150, 2019, 7);
        public static string Bx() => cache[151] ?? Load(151, 2026, 7);
        public static string BY() => cache[152] ?? Load(152, 2033, 7);
        public static string By() => cache[153] ?? Load(153, 2040, 7);
        public static string BZ() => cache[154] ?? Load(154, 2047, 7);
        public static string Bz() => cache[155] ?? Load(155, 2054, 7);
        public static string bA() => cache[156] ?? Load(156, 2061, 7);
        public static string ba() => cache[157] ?? Load(157, 2068, 7);
        public static string bB() => cache[158] ?? Load(158, 2075, 7);
        public static string bb() => cache[159] ?? Load(159, 2082, 7);
        public static string bC() => cache[160] ?? Load(160, 2089, 7);
        public static string bc() => cache[161] ?? Load(161, 2096, 7);
        public static string bD() => cache[162] ?? Load(162, 2103, 7);
        public static string bd() => cache[163] ?? Load(163, 2110, 7);
        public static string bE() => cache[164] ?? Load(164, 2117, 7);
        public static string be() => cache[165] ?? Load(165, 2124, 7);
        public static string bF() => cache[166] ?? Load(166, 2131, 7);
        public static string bf() => cache[167] ?? Load(167, 2138, 7);
        public static string bG() => cache[168] ?? Load(168, 2145, 7);
        public static string bg() => cache[169] ?? Load(169, 2152, 7);
        public static string bH() => cache[170] ?? Load(170, 2159, 7);
        public static string bh() => cache[171] ?? Load(171, 2166, 7);
        public static string bI() => cache[172] ?? Load(172, 2173, 7);
        public static string bi() => cache[173] ?? Load(173, 2180, 19);
        public static string bJ() => cache[174] ?? Load(174, 2199, 59);
        public static string bj() => cache[175] ?? Load(175, 2258, 25);
        public static string bK() => cache[176] ?? Load(176, 2283, 16);
        public static string bk() => cache[177] ?? Load(177, 2299, 8);
        public static string bL() => cache[178] ?? Load(178, 2307, 7);
        public static string bl() => cache[179] ?? Load(179, 2314, 43);
        public static string bM() => cache[180] ?? Load(180, 2357, 16);
        public static string bm() => cache[181] ?? Load(181, 2373, 7);
        /// <summary>
        /// Takes 74 bytes starting at 2380, so the slice ends at byte 2453 and the next accessor
        /// starts at 2454.
        /// </summary>
        public static string bN() => cache[182] ?? Load(182, 2380, 74);
        public static string bn() => cache[183] ?? Load(183, 2454, 9);
        public static string bO() => cache[184] ?? Load(184, 2463, 34);
        public static string bo() => cache[185] ?? Load(185, 2497, 12);
        public static string bP() => cache[186] ?? Load(186, 2509, 35);
        public static string bp() => cache[187] ?? Load(187, 2544, 42);
        public static string bQ() => cache[188] ?? Load(188, 2586, 14);
        public static string bq() => cache[189] ?? Load(189, 2600, 58);
        public static string bR() => cache[190] ?? Load(190, 2658, 52);
        public static string br() => cache[191] ?? Load(191, 2710, 44);
        public static string bS() => cache[192] ?? Load(192, 2754, 75);
        public static string bs() => cache[193] ?? Load(193, 2829, 30);
        public static string bT() => cache[194] ?? Load(194, 2859, 1);
        public static string bt() => cache[195] ?? Load(195, 2860, 20);
        public static string bU() => cache[196] ?? Load(196, 2880, 33);
        public static string bu() => cache[197] ?? Load(197, 2913, 18);
        public static string bV() => cache[198] ?? Load(198, 2931, 16);
        public static string bv() => cache[199] ?? Load(199, 2947, 15);
        public static string bW() => cache[200] ?? Load(200, 2962, 33);
        public static string bw() => cache[201] ?? Load(201, 2995, 33);
        public static string bX() => cache[202] ?? Load(202, 3028, 33);
        public static string bx() => cache[203] ?? Load(203, 3061, 18);
        public static string bY() => cache[204] ?? Load(204, 3079, 16);
        public static string by() => cache[205] ?? Load(205, 3095, 36);
        public static string bZ() => cache[206] ?? Load(206, 3131, 68);
        public static string bz() => cache[207] ?? Load(207, 3199, 26);
        public static string CA() => cache[208] ?? Load(208, 3225, 18);
        /// <summary>
        /// Takes 82 bytes, 3243 through 3324. The decoding cost grows with slice length but is paid
        /// only once per slot, on the first call.
        /// </summary>
        public static string Ca() => cache[209] ?? Load(209, 3243, 82);
        public static string CB() => cache[210] ?? Load(210, 3325, 16);
        public static string Cb() => cache[211] ?? Load(211, 3341, 50);
        public static string CC() => cache[212] ?? Load(212, 3391, 21);
        public static string Cc() => cache[213] ?? Load(213, 3412, 7);
        public static string CD() => cache[214] ?? Load(214, 3419, 7);
        public static string Cd() => cache[215] ?? Load(215, 3426, 49);
        public static string CE() => cache[216] ?? Load(216, 3475, 71);
        public static string Ce() => cache[217] ?? Load(217, 3546, 18);
        public static string CF() => cache[218] ?? Load(218, 3564, 5);
        public static string Cf() => cache[219] ?? Load(219, 3569, 12);
        public static string CG() => cache[220] ?? Load(220, 3581, 6);
        public static string Cg() => cache[221] ?? Load(221, 3587, 21);
        public static string CH() => cache[222] ?? Load(222, 3608, 78);
        public static string Ch() => cache[223] ?? Load(223, 3686, 34);
        public static string CI() => cache[224] ?? Load(224, 3720, 7);
        public static string Ci() => cache[225] ?? Load(225, 3727, 27);
        public static string CJ() => cache[226] ?? Load(226, 3754, 4);
        public static string Cj() => cache[227] ?? Load(227, 3758, 5);
        public static string CK() => cache[228] ?? Load(228, 3763, 20);
        public static string Ck() => cache[229] ?? Load(229, 3783, 6);
        public static string CL() => cache[230] ?? Load(230, 3789, 8);
        public static string Cl() => cache[231] ?? Load(231, 3797, 7);
        public static string CM() => cache[232] ?? Load(232, 3804, 7);
        public static string Cm() => cache[233] ?? Load(233, 3811, 7);
        public static string CN() => cache[234] ?? Load(234, 3818, 9);
        public static string Cn() => cache[235] ?? Load(235, 3827, 12);
        public static string CO() => cache[236] ?? Load(236, 3839, 12);
        public static string Co() => cache[237] ?? Load(237, 3851, 11);
        public static string CP() => cache[238] ?? Load(238, 3862, 12);
        public static string Cp() => cache[239] ?? Load(239, 3874, 12);
        public static string CQ() => cache[240] ?? Load(240, 3886, 12);
        public static string Cq() => cache[241] ?? Load(241, 3898, 12);
        public static string CR() => cache[242] ?? Load(242, 3910, 3);
        /// <summary>
        /// Takes a single byte, 3913. It sits between the three bytes 3910 to 3912 read by the
        /// accessor before it and the slice at 3914 read by the one after.
        /// </summary>
        public static string Cr() => cache[243] ?? Load(243, 3913, 1);
        public static string CS() => cache[244] ?? Load(244, 3914, 4);
        public static string Cs() => cache[245] ?? Load(245, 3918, 5);
        public static string CT() => cache[246] ?? Load(246, 3923, 5);
        public static string Ct() => cache[247] ?? Load(247, 3928, 17);
        public static string CU() => cache[248] ?? Load(248, 3945, 10);
        public static string Cu() => cache[249] ?? Load(249, 3955, 16);
        public static string CV() => cache[250] ?? Load(250, 3971, 8);
        /// <summary>
        /// At 438 bytes this is the longest slice in the table, covering bytes 3979 through 4416.
        /// The next accessor starts at 4417 = 3979 + 438.
        /// </summary>
        public static string Cv() => cache[251] ?? Load(251, 3979, 438);
        public static string CW() => cache[252] ?? Load(252, 4417, 9);
        public static string Cw() => cache[253] ?? Load(253, 4426, 14);
        public static string CX() => cache[254] ?? Load(254, 4440, 12);
        public static string Cx() => cache[255] ?? Load(255, 4452, 5);
        public static string CY() => cache[256] ?? Load(256, 4457, 55);
        public static string Cy() => cache[257] ?? Load(257, 4512, 54);
        public static string CZ() => cache[258] ?? Load(258, 4566, 50);
        public static string Cz() => cache[259] ?? Load(259, 4616, 3);
        public static string cA() => cache[260] ?? Load(260, 4619, 1);
        public static string ca() => cache[261] ?? Load(261, 4620, 2);
        public static string cB() => cache[262] ?? Load(262, 4622, 2);
        public static string cb() => cache[263] ?? Load(263, 4624, 2);
        public static string cC() => cache[264] ?? Load(264, 4626, 3);
        public static string cc() => cache[265] ?? Load(265, 4629, 1);
        public static string cD() => cache[266] ?? Load(266, 4630, 5);
        public static string cd() => cache[267] ?? Load(267, 4635, 4);
        public static string cE() => cache[268] ?? Load(268, 4639, 5);
        public static string ce() => cache[269] ?? Load(269, 4644, 10);
        public static string cF() => cache[270] ?? Load(270, 4654, 2);
        public static string cf() => cache[271] ?? Load(271, 4656, 27);
        public static string cG() => cache[272] ?? Load(272, 4683, 28);
        public static string cg() => cache[273] ?? Load(273, 4711, 37);
        public static string cH() => cache[274] ?? Load(274, 4748, 11);
        public static string ch() => cache[275] ?? Load(275, 4759, 1);
        public static string cI() => cache[276] ?? Load(276, 4760, 51);
        public static string ci() => cache[277] ?? Load(277, 4811, 23);
        public static string cJ() => cache[278] ?? Load(278, 4834, 3);
        public static string cj() => cache[279] ?? Load(279, 4837, 54);
        public static string cK() => cache[280] ?? Load(280, 4891, 56);
        public static string ck() => cache[281] ?? Load(281, 4947, 53);
        public static string cL() => cache[282] ?? Load(282, 5000, 2);
        /// <summary>
        /// This accessor and the next each take one byte, 5002 and 5003. Each result is cached in
        /// its own slot even though it is a single character.
        /// </summary>
        public static string cl() => cache[283] ?? Load(283, 5002, 1);
        public static string cM() => cache[284] ?? Load(284, 5003, 1);
        public static string cm() => cache[285] ?? Load(285, 5004, 50);
        public static string cN() => cache[286] ?? Load(286, 5054, 3);
        public static string cn() => cache[287] ?? Load(287, 5057, 4);
        public static string cO() => cache[288] ?? Load(288, 5061, 2);
        public static string co() => cache[289] ?? Load(289, 5063, 7);
        public static string cP() => cache[290] ?? Load(290, 5070, 4);
        public static string cp() => cache[291] ?? Load(291, 5074, 3);
        public static string cQ() => cache[292] ?? Load(292, 5077, 7);
        public static string cq() => cache[293] ?? Load(293, 5084, 3);
        public static string cR() => cache[294] ?? Load(294, 5087, 3);
        public static string cr() => cache[295] ?? Load(295, 5090, 3);
        public static string cS() => cache[296] ?? Load(296, 5093, 5);
        public static string cs() => cache[297] ?? Load(297, 5098, 3);
        public static string cT() => cache[298] ?? Load(298, 5101, 5);
        public static string ct() => cache[299] ?? Load(299, 5106, 7);
        public static string cU() => cache[300] ?? Load(300, 5113, 5);
        public static string cu() => cache[301] ?? Load(301, 5118, 7);
        public static string cV() => cache[302] ?? Load(302, 5125, 5);
        public static string cv() => cache[303] ?? Load(303, 5130, 3);
        public static string cW() => cache[304] ?? Load(304, 5133, 4);
        public static string cw() => cache[305] ?? Load(305, 5137, 8);
        public static string cX() => cache[306] ?? Load(306, 5145, 5);
        public static string cx() => cache[307] ?? Load(307, 5150, 6);
        public static string cY() => cache[308] ?? Load(308, 5156, 4);
        public static string cy() => cache[309] ?? Load(309, 5160, 4);
        public static string cZ() => cache[310] ?? Load(310, 5164, 2);
        public static string cz() => cache[311] ?? Load(311, 5166, 3);
        public static string DA() => cache[312] ?? Load(312, 5169, 5);
        public static string Da() => cache[313] ?? Load(313, 5174, 4);
        public static string DB() => cache[314] ?? Load(314, 5178, 6);
        public static string Db() => cache[315] ?? Load(315, 5184, 4);
        public static string DC() => cache[316] ?? Load(316, 5188, 5);
        public static string Dc() => cache[317] ?? Load(317, 5193, 5);
        public static string DD() => cache[318] ?? Load(318, 5198, 5);
        public static string Dd() => cache[319] ?? Load(319, 5203, 4);
        public static string DE() => cache[320] ?? Load(320, 5207, 4);
        public static string De() => cache[321] ?? Load(321, 5211, 4);
        public static string DF() => cache[322] ?? Load(322, 5215, 4);
        public static string Df() => cache[323] ?? Load(323, 5219, 4);
        public static string DG() => cache[324] ?? Load(324, 5223, 4);
        public static string Dg() => cache[325] ?? Load(325, 5227, 6);
        public static string DH() => cache[326] ?? Load(326, 5233, 3);
        public static string Dh() => cache[327] ?? Load(327, 5236, 3);
        public static string DI() => cache[328] ?? Load(328, 5239, 8);
        public static string Di() => cache[329] ?? Load(329, 5247, 7);
        public static string DJ() => cache[330] ?? Load(330, 5254, 7);
        public static string Dj() => cache[331] ?? Load(331, 5261, 5);
        public static string DK() => cache[332] ?? Load(332, 5266, 8);
        public static string Dk() => cache[333] ?? Load(333, 5274, 5);
        public static string DL() => cache[334] ?? Load(334, 5279, 5);
        public static string Dl() => cache[335] ?? Load(335, 5284, 7);
        public static string DM() => cache[336] ?? Load(336, 5291, 5);
        public static string Dm() => cache[337] ?? Load(337, 5296, 7);
        public static string DN() => cache[338] ?? Load(338, 5303, 6);
        public static string Dn() => cache[339] ?? Load(339, 5309, 9);
        public static string DO() => cache[340] ?? Load(340, 5318, 5);
        public static string Do() => cache[341] ?? Load(341, 5323, 3);
        public static string DP() => cache[342] ?? Load(342, 5326, 4);
        public static string Dp() => cache[343] ?? Load(343, 5330, 4);
        public static string DQ() => cache[344] ?? Load(344, 5334, 4);
        public static string Dq() => cache[345] ?? Load(345, 5338, 5);
        public static string DR() => cache[346] ?? Load(346, 5343, 4);
        public static string Dr() => cache[347] ?? Load(347, 5347, 4);
        public static string DS() => cache[348] ?? Load(348, 5351, 1);
        /// <summary>
        /// Takes 40 bytes starting at 5352, directly after the one-byte slice at 5351 used by the
        /// accessor before it.
        /// </summary>
        public static string Ds() => cache[349] ?? Load(349, 5352, 40);
        public static string DT() => cache[350] ?? Load(350, 5392, 14);
        public static string Dt() => cache[351] ?? Load(351, 5406, 12);
        public static string DU() => cache[352] ?? Load(352, 5418, 11);
        public static string Du() => cache[353] ?? Load(353, 5429, 5);
        public static string DV() => cache[354] ?? Load(354, 5434, 8);
        public static string Dv() => cache[355] ?? Load(355, 5442, 9);
        public static string DW() => cache[356] ?? Load(356, 5451, 7);
        public static string Dw() => cache[357] ?? Load(357, 5458, 10);
        public static string DX() => cache[358] ?? Load(358, 5468, 10);
        public static string Dx() => cache[359] ?? Load(359, 5478, 6);
        public static string DY() => cache[360] ?? Load(360, 5484, 8);
        public static string Dy() => cache[361] ?? Load(361, 5492, 10);
        public static string DZ() => cache[362] ?? Load(362, 5502, 6);
        public static string Dz() => cache[363] ?? Load(363, 5508, 6);
        public static string dA() => cache[364] ?? Load(364, 5514, 8);
        public static string da() => cache[365] ?? Load(365, 5522, 9);
        public static string dB() => cache[366] ?? Load(366, 5531, 9);
        /// <summary>
        /// Takes 42 bytes, 5540 through 5581, and the next accessor starts at 5582.
        /// </summary>
        public static string db() => cache[367] ?? Load(367, 5540, 42);
        public static string dC() => cache[368] ?? Load(368, 5582, 26);
        public static string dc() => cache[369] ?? Load(369, 5608, 31);
        public static string dD() => cache[370] ?? Load(370, 5639, 16);
        public static string dd() => cache[371] ?? Load(371, 5655, 1);
        public static string dE() => cache[372] ?? Load(372, 5656, 7);
        public static string de() => cache[373] ?? Load(373, 5663, 7);
        public static string dF() => cache[374] ?? Load(374, 5670, 7);
        /// <summary>
        /// Slot 375 is the last index the 376-slot cache allows. This slice covers bytes 5677
        /// through 5683, the highest bytes any accessor here reads, so data must hold at least 5684
        /// bytes for every accessor to succeed.
        /// </summary>
        public static string df() => cache[375] ?? Load(375, 5677, 7);
    }
}
