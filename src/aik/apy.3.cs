/*
 * Returns string values by slot number. Each public static method reads one fixed slot of czy and
 * calls czz only when that slot holds null, passing the same slot number, a position and a count.
 * The class keeps no per-method state, so every caller of one method shares whatever czy holds in
 * that slot. Slots run from 3235 to 3583, one per method in declaration order, 349 methods in all.
 * The positions form one unbroken run from 62024 up to 69575: each call's position equals the
 * previous call's position plus the previous count.
 */
namespace aik
{
	internal partial class apy
	{
		/// <summary>
		/// Slot 3235 opens this run of accessors. Its span starts at 62024 and covers 19 units, so
		/// it ends at 62043, which is exactly where the next method's span begins. Any method added
		/// after the last one should start where the previous span ends, so the spans neither
		/// overlap nor leave a gap.
		/// </summary>
		public static string aFf()
		{
			// The null-coalescing operator evaluates czz only when czy[3235] is null. A non-null
			// entry, including an empty string, is returned as it stands and czz is not called.
			// The slot number appears twice and both copies must match: if they differ, the value
			// checked and the value produced belong to different slots.
			return czy[3235] ?? czz(3235, 62024, 19);
		}

		/// <summary>
		/// Slot 3236 shows the chaining rule with small numbers: 62043 plus 9 gives 62052, the
		/// position passed by the following method for slot 3237.
		/// </summary>
		public static string aFG()
		{
			return czy[3236] ?? czz(3236, 62043, 9);
		}

		/// <summary>
		/// The methods take no arguments, so the slot, position and count are fixed when the code
		/// is compiled and cannot be changed by a caller. To change what a method returns, the
		/// maintainer edits these literals or the data czy and czz work on.
		/// </summary>
		public static string aFg()
		{
			return czy[3237] ?? czz(3237, 62052, 8);
		}

		public static string aFH()
		{
			return czy[3238] ?? czz(3238, 62060, 8);
		}

		/// <summary>
		/// The counts in this stretch are single digits or just above, such as 10 here and 7 for
		/// each of the next two slots. Adjacent positions therefore grow by only a few units at a
		/// time: 62068, 62078, 62085, 62092.
		/// </summary>
		public static string aFh()
		{
			return czy[3239] ?? czz(3239, 62068, 10);
		}

		public static string aFI()
		{
			return czy[3240] ?? czz(3240, 62078, 7);
		}

		public static string aFi()
		{
			return czy[3241] ?? czz(3241, 62085, 7);
		}

		public static string aFJ()
		{
			return czy[3242] ?? czz(3242, 62092, 6);
		}

		public static string aFj()
		{
			return czy[3243] ?? czz(3243, 62098, 7);
		}

		public static string aFK()
		{
			return czy[3244] ?? czz(3244, 62105, 8);
		}

		public static string aFk()
		{
			return czy[3245] ?? czz(3245, 62113, 9);
		}

		public static string aFL()
		{
			return czy[3246] ?? czz(3246, 62122, 7);
		}

		public static string aFl()
		{
			return czy[3247] ?? czz(3247, 62129, 8);
		}

		/// <summary>
		/// Slot 3248 has a count of 20, so its span runs from 62137 to 62157. The next method, for
		/// slot 3249, starts there with a count of 6.
		/// </summary>
		public static string aFM()
		{
			return czy[3248] ?? czz(3248, 62137, 20);
		}

		public static string aFm()
		{
			return czy[3249] ?? czz(3249, 62157, 6);
		}

		public static string aFN()
		{
			return czy[3250] ?? czz(3250, 62163, 13);
		}

		/// <summary>
		/// Slot 3251 covers only 4 units, from 62176 to 62180. Short spans such as this one follow
		/// the same chaining rule as long ones.
		/// </summary>
		public static string aFn()
		{
			return czy[3251] ?? czz(3251, 62176, 4);
		}

		public static string aFO()
		{
			return czy[3252] ?? czz(3252, 62180, 8);
		}

		public static string aFo()
		{
			return czy[3253] ?? czz(3253, 62188, 9);
		}

		public static string aFP()
		{
			return czy[3254] ?? czz(3254, 62197, 6);
		}

		public static string aFp()
		{
			return czy[3255] ?? czz(3255, 62203, 12);
		}

		public static string aFQ()
		{
			return czy[3256] ?? czz(3256, 62215, 7);
		}

		public static string aFq()
		{
			return czy[3257] ?? czz(3257, 62222, 6);
		}

		public static string aFR()
		{
			return czy[3258] ?? czz(3258, 62228, 7);
		}

		public static string aFr()
		{
			return czy[3259] ?? czz(3259, 62235, 8);
		}

		public static string aFS()
		{
			return czy[3260] ?? czz(3260, 62243, 7);
		}

		public static string aFs()
		{
			return czy[3261] ?? czz(3261, 62250, 9);
		}

		public static string aFT()
		{
			return czy[3262] ?? czz(3262, 62259, 8);
		}

		public static string aFt()
		{
			return czy[3263] ?? czz(3263, 62267, 4);
		}

		public static string aFU()
		{
			return czy[3264] ?? czz(3264, 62271, 11);
		}

		public static string aFu()
		{
			return czy[3265] ?? czz(3265, 62282, 17);
		}

		public static string aFV()
		{
			return czy[3266] ?? czz(3266, 62299, 9);
		}

		public static string aFv()
		{
			return czy[3267] ?? czz(3267, 62308, 9);
		}

		public static string aFW()
		{
			return czy[3268] ?? czz(3268, 62317, 8);
		}

		public static string aFw()
		{
			return czy[3269] ?? czz(3269, 62325, 7);
		}

		public static string aFX()
		{
			return czy[3270] ?? czz(3270, 62332, 5);
		}

		public static string aFx()
		{
			return czy[3271] ?? czz(3271, 62337, 5);
		}

		public static string aFY()
		{
			return czy[3272] ?? czz(3272, 62342, 15);
		}

		public static string aFy()
		{
			return czy[3273] ?? czz(3273, 62357, 14);
		}

		public static string aFZ()
		{
			return czy[3274] ?? czz(3274, 62371, 7);
		}

		public static string aFz()
		{
			return czy[3275] ?? czz(3275, 62378, 8);
		}

		/// <summary>
		/// From about here the counts grow: 11, 23, 12, 31, 38, 51 for slots 3276 to 3281. A longer
		/// count moves every later position further along, so a change to any count here would mean
		/// shifting every later position by the same amount.
		/// </summary>
		public static string afA()
		{
			return czy[3276] ?? czz(3276, 62386, 11);
		}

		/// <summary>
		/// Slot 3277 spans 23 units: 62397 plus 23 gives 62420, the start passed for slot 3278.
		/// </summary>
		public static string afa()
		{
			return czy[3277] ?? czz(3277, 62397, 23);
		}

		public static string afB()
		{
			return czy[3278] ?? czz(3278, 62420, 12);
		}

		public static string afb()
		{
			return czy[3279] ?? czz(3279, 62432, 31);
		}

		public static string afC()
		{
			return czy[3280] ?? czz(3280, 62463, 38);
		}

		/// <summary>
		/// Slot 3281 has a count of 51, spanning 62501 to 62552. That 62552 is exactly the position
		/// given for slot 3282.
		/// </summary>
		public static string afc()
		{
			return czy[3281] ?? czz(3281, 62501, 51);
		}

		public static string afD()
		{
			return czy[3282] ?? czz(3282, 62552, 26);
		}

		public static string afd()
		{
			return czy[3283] ?? czz(3283, 62578, 33);
		}

		public static string afE()
		{
			return czy[3284] ?? czz(3284, 62611, 40);
		}

		public static string afe()
		{
			return czy[3285] ?? czz(3285, 62651, 28);
		}

		public static string afF()
		{
			return czy[3286] ?? czz(3286, 62679, 35);
		}

		public static string aff()
		{
			return czy[3287] ?? czz(3287, 62714, 42);
		}

		public static string afG()
		{
			return czy[3288] ?? czz(3288, 62756, 30);
		}

		public static string afg()
		{
			return czy[3289] ?? czz(3289, 62786, 29);
		}

		public static string afH()
		{
			return czy[3290] ?? czz(3290, 62815, 36);
		}

		public static string afh()
		{
			return czy[3291] ?? czz(3291, 62851, 47);
		}

		public static string afI()
		{
			return czy[3292] ?? czz(3292, 62898, 49);
		}

		public static string afi()
		{
			return czy[3293] ?? czz(3293, 62947, 39);
		}

		public static string afJ()
		{
			return czy[3294] ?? czz(3294, 62986, 42);
		}

		public static string afj()
		{
			return czy[3295] ?? czz(3295, 63028, 30);
		}

		public static string afK()
		{
			return czy[3296] ?? czz(3296, 63058, 33);
		}

		public static string afk()
		{
			return czy[3297] ?? czz(3297, 63091, 24);
		}

		public static string afL()
		{
			return czy[3298] ?? czz(3298, 63115, 35);
		}

		public static string afl()
		{
			return czy[3299] ?? czz(3299, 63150, 53);
		}

		public static string afM()
		{
			return czy[3300] ?? czz(3300, 63203, 48);
		}

		public static string afm()
		{
			return czy[3301] ?? czz(3301, 63251, 30);
		}

		/// <summary>
		/// The counts fall back to low two-digit values from slot 3302 on. 63281 plus 11 gives
		/// 63292 for slot 3303, then 63299 after a count of 7.
		/// </summary>
		public static string afN()
		{
			return czy[3302] ?? czz(3302, 63281, 11);
		}

		public static string afn()
		{
			return czy[3303] ?? czz(3303, 63292, 7);
		}

		public static string afO()
		{
			return czy[3304] ?? czz(3304, 63299, 6);
		}

		public static string afo()
		{
			return czy[3305] ?? czz(3305, 63305, 8);
		}

		public static string afP()
		{
			return czy[3306] ?? czz(3306, 63313, 11);
		}

		public static string afp()
		{
			return czy[3307] ?? czz(3307, 63324, 7);
		}

		public static string afQ()
		{
			return czy[3308] ?? czz(3308, 63331, 11);
		}

		public static string afq()
		{
			return czy[3309] ?? czz(3309, 63342, 8);
		}

		public static string afR()
		{
			return czy[3310] ?? czz(3310, 63350, 12);
		}

		public static string afr()
		{
			return czy[3311] ?? czz(3311, 63362, 10);
		}

		public static string afS()
		{
			return czy[3312] ?? czz(3312, 63372, 11);
		}

		public static string afs()
		{
			return czy[3313] ?? czz(3313, 63383, 54);
		}

		/// <summary>
		/// Slot 3314 has a count of 87, one of the larger spans in this part. 63437 plus 87 gives
		/// 63524, the start for slot 3315.
		/// </summary>
		public static string afT()
		{
			return czy[3314] ?? czz(3314, 63437, 87);
		}

		/// <summary>
		/// A count of 5 sits between two long spans here. Slot 3315 runs from 63524 to 63529, and
		/// slot 3316 begins at 63529 with a count of 93.
		/// </summary>
		public static string aft()
		{
			return czy[3315] ?? czz(3315, 63524, 5);
		}

		public static string afU()
		{
			return czy[3316] ?? czz(3316, 63529, 93);
		}

		public static string afu()
		{
			return czy[3317] ?? czz(3317, 63622, 9);
		}

		/// <summary>
		/// Slot 3318 has a count of 94, from 63631 to 63725. The neighbouring slot 3317 spans only
		/// 9 units, 63622 to 63631, so lengths differ greatly from one slot to the next.
		/// </summary>
		public static string afV()
		{
			return czy[3318] ?? czz(3318, 63631, 94);
		}

		public static string afv()
		{
			return czy[3319] ?? czz(3319, 63725, 8);
		}

		public static string afW()
		{
			return czy[3320] ?? czz(3320, 63733, 16);
		}

		public static string afw()
		{
			return czy[3321] ?? czz(3321, 63749, 17);
		}

		public static string afX()
		{
			return czy[3322] ?? czz(3322, 63766, 16);
		}

		public static string afx()
		{
			return czy[3323] ?? czz(3323, 63782, 11);
		}

		public static string afY()
		{
			return czy[3324] ?? czz(3324, 63793, 13);
		}

		public static string afy()
		{
			return czy[3325] ?? czz(3325, 63806, 6);
		}

		public static string afZ()
		{
			return czy[3326] ?? czz(3326, 63812, 48);
		}

		public static string afz()
		{
			return czy[3327] ?? czz(3327, 63860, 53);
		}

		public static string aGA()
		{
			return czy[3328] ?? czz(3328, 63913, 57);
		}

		/// <summary>
		/// Slot 3329 is among the shortest spans, 3 units from 63970 to 63973. It is followed by
		/// slot 3330 with 66 units.
		/// </summary>
		public static string aGa()
		{
			return czy[3329] ?? czz(3329, 63970, 3);
		}

		public static string aGB()
		{
			return czy[3330] ?? czz(3330, 63973, 66);
		}

		public static string aGb()
		{
			return czy[3331] ?? czz(3331, 64039, 54);
		}

		public static string aGC()
		{
			return czy[3332] ?? czz(3332, 64093, 52);
		}

		public static string aGc()
		{
			return czy[3333] ?? czz(3333, 64145, 61);
		}

		public static string aGD()
		{
			return czy[3334] ?? czz(3334, 64206, 8);
		}

		public static string aGd()
		{
			return czy[3335] ?? czz(3335, 64214, 16);
		}

		public static string aGE()
		{
			return czy[3336] ?? czz(3336, 64230, 44);
		}

		public static string aGe()
		{
			return czy[3337] ?? czz(3337, 64274, 9);
		}

		public static string aGF()
		{
			return czy[3338] ?? czz(3338, 64283, 62);
		}

		public static string aGf()
		{
			return czy[3339] ?? czz(3339, 64345, 5);
		}

		public static string aGG()
		{
			return czy[3340] ?? czz(3340, 64350, 63);
		}

		/// <summary>
		/// Slot 3341 covers 76 units: 64413 plus 76 gives 64489, where slot 3342 begins with a
		/// count of 71.
		/// </summary>
		public static string aGg()
		{
			return czy[3341] ?? czz(3341, 64413, 76);
		}

		public static string aGH()
		{
			return czy[3342] ?? czz(3342, 64489, 71);
		}

		public static string aGh()
		{
			return czy[3343] ?? czz(3343, 64560, 6);
		}

		public static string aGI()
		{
			return czy[3344] ?? czz(3344, 64566, 7);
		}

		public static string aGi()
		{
			return czy[3345] ?? czz(3345, 64573, 8);
		}

		public static string aGJ()
		{
			return czy[3346] ?? czz(3346, 64581, 9);
		}

		public static string aGj()
		{
			return czy[3347] ?? czz(3347, 64590, 8);
		}

		public static string aGK()
		{
			return czy[3348] ?? czz(3348, 64598, 69);
		}

		public static string aGk()
		{
			return czy[3349] ?? czz(3349, 64667, 16);
		}

		public static string aGL()
		{
			return czy[3350] ?? czz(3350, 64683, 6);
		}

		public static string aGl()
		{
			return czy[3351] ?? czz(3351, 64689, 24);
		}

		public static string aGM()
		{
			return czy[3352] ?? czz(3352, 64713, 13);
		}

		/// <summary>
		/// Slots 3353 and 3354 both have long counts, 69 and 71. Chained together they move from
		/// 64726 through 64795 to 64866.
		/// </summary>
		public static string aGm()
		{
			return czy[3353] ?? czz(3353, 64726, 69);
		}

		public static string aGN()
		{
			return czy[3354] ?? czz(3354, 64795, 71);
		}

		public static string aGn()
		{
			return czy[3355] ?? czz(3355, 64866, 12);
		}

		public static string aGO()
		{
			return czy[3356] ?? czz(3356, 64878, 56);
		}

		public static string aGo()
		{
			return czy[3357] ?? czz(3357, 64934, 14);
		}

		public static string aGP()
		{
			return czy[3358] ?? czz(3358, 64948, 48);
		}

		public static string aGp()
		{
			return czy[3359] ?? czz(3359, 64996, 64);
		}

		public static string aGQ()
		{
			return czy[3360] ?? czz(3360, 65060, 5);
		}

		public static string aGq()
		{
			return czy[3361] ?? czz(3361, 65065, 72);
		}

		public static string aGR()
		{
			return czy[3362] ?? czz(3362, 65137, 7);
		}

		public static string aGr()
		{
			return czy[3363] ?? czz(3363, 65144, 75);
		}

		public static string aGS()
		{
			return czy[3364] ?? czz(3364, 65219, 78);
		}

		public static string aGs()
		{
			return czy[3365] ?? czz(3365, 65297, 9);
		}

		public static string aGT()
		{
			return czy[3366] ?? czz(3366, 65306, 5);
		}

		public static string aGt()
		{
			return czy[3367] ?? czz(3367, 65311, 11);
		}

		public static string aGU()
		{
			return czy[3368] ?? czz(3368, 65322, 51);
		}

		public static string aGu()
		{
			return czy[3369] ?? czz(3369, 65373, 63);
		}

		public static string aGV()
		{
			return czy[3370] ?? czz(3370, 65436, 9);
		}

		public static string aGv()
		{
			return czy[3371] ?? czz(3371, 65445, 12);
		}

		public static string aGW()
		{
			return czy[3372] ?? czz(3372, 65457, 8);
		}

		public static string aGw()
		{
			return czy[3373] ?? czz(3373, 65465, 21);
		}

		public static string aGX()
		{
			return czy[3374] ?? czz(3374, 65486, 47);
		}

		/// <summary>
		/// Slot 3375 starts at 65533 and, with a count of 49, ends at 65582. The run crosses 65535
		/// here, and many later positions are larger still. C# accepts an int literal such as 65582
		/// only for a parameter type that can hold it, so czz's second parameter cannot be a 16-bit
		/// type such as ushort or char.
		/// </summary>
		public static string aGx()
		{
			return czy[3375] ?? czz(3375, 65533, 49);
		}

		public static string aGY()
		{
			return czy[3376] ?? czz(3376, 65582, 54);
		}

		/// <summary>
		/// Slots 3377 and 3378 each span 3 units, 65636 to 65639 and 65639 to 65642. Two equal
		/// short counts in a row still abut exactly.
		/// </summary>
		public static string aGy()
		{
			return czy[3377] ?? czz(3377, 65636, 3);
		}

		/// <summary>
		/// Every accessor reads a different slot number, so no two methods share a czy entry. A
		/// copied method that kept an old slot number would return the same value as the method it
		/// was copied from.
		/// </summary>
		public static string aGZ()
		{
			return czy[3378] ?? czz(3378, 65639, 3);
		}

		public static string aGz()
		{
			return czy[3379] ?? czz(3379, 65642, 50);
		}

		public static string agA()
		{
			return czy[3380] ?? czz(3380, 65692, 10);
		}

		public static string aga()
		{
			return czy[3381] ?? czz(3381, 65702, 10);
		}

		public static string agB()
		{
			return czy[3382] ?? czz(3382, 65712, 8);
		}

		public static string agb()
		{
			return czy[3383] ?? czz(3383, 65720, 11);
		}

		public static string agC()
		{
			return czy[3384] ?? czz(3384, 65731, 61);
		}

		public static string agc()
		{
			return czy[3385] ?? czz(3385, 65792, 10);
		}

		public static string agD()
		{
			return czy[3386] ?? czz(3386, 65802, 10);
		}

		public static string agd()
		{
			return czy[3387] ?? czz(3387, 65812, 14);
		}

		public static string agE()
		{
			return czy[3388] ?? czz(3388, 65826, 10);
		}

		public static string age()
		{
			return czy[3389] ?? czz(3389, 65836, 18);
		}

		public static string agF()
		{
			return czy[3390] ?? czz(3390, 65854, 16);
		}

		public static string agf()
		{
			return czy[3391] ?? czz(3391, 65870, 52);
		}

		public static string agG()
		{
			return czy[3392] ?? czz(3392, 65922, 9);
		}

		public static string agg()
		{
			return czy[3393] ?? czz(3393, 65931, 17);
		}

		public static string agH()
		{
			return czy[3394] ?? czz(3394, 65948, 15);
		}

		public static string agh()
		{
			return czy[3395] ?? czz(3395, 65963, 65);
		}

		public static string agI()
		{
			return czy[3396] ?? czz(3396, 66028, 11);
		}

		public static string agi()
		{
			return czy[3397] ?? czz(3397, 66039, 15);
		}

		public static string agJ()
		{
			return czy[3398] ?? czz(3398, 66054, 8);
		}

		public static string agj()
		{
			return czy[3399] ?? czz(3399, 66062, 10);
		}

		public static string agK()
		{
			return czy[3400] ?? czz(3400, 66072, 11);
		}

		public static string agk()
		{
			return czy[3401] ?? czz(3401, 66083, 10);
		}

		public static string agL()
		{
			return czy[3402] ?? czz(3402, 66093, 12);
		}

		public static string agl()
		{
			return czy[3403] ?? czz(3403, 66105, 15);
		}

		public static string agM()
		{
			return czy[3404] ?? czz(3404, 66120, 11);
		}

		public static string agm()
		{
			return czy[3405] ?? czz(3405, 66131, 29);
		}

		public static string agN()
		{
			return czy[3406] ?? czz(3406, 66160, 27);
		}

		public static string agn()
		{
			return czy[3407] ?? czz(3407, 66187, 18);
		}

		/// <summary>
		/// Slot 3408 spans 4 units, 66205 to 66209, between spans of 18 and 12. The chain stays
		/// intact across these small steps.
		/// </summary>
		public static string agO()
		{
			return czy[3408] ?? czz(3408, 66205, 4);
		}

		public static string ago()
		{
			return czy[3409] ?? czz(3409, 66209, 12);
		}

		public static string agP()
		{
			return czy[3410] ?? czz(3410, 66221, 10);
		}

		public static string agp()
		{
			return czy[3411] ?? czz(3411, 66231, 15);
		}

		public static string agQ()
		{
			return czy[3412] ?? czz(3412, 66246, 9);
		}

		public static string agq()
		{
			return czy[3413] ?? czz(3413, 66255, 4);
		}

		public static string agR()
		{
			return czy[3414] ?? czz(3414, 66259, 16);
		}

		public static string agr()
		{
			return czy[3415] ?? czz(3415, 66275, 35);
		}

		public static string agS()
		{
			return czy[3416] ?? czz(3416, 66310, 40);
		}

		public static string ags()
		{
			return czy[3417] ?? czz(3417, 66350, 41);
		}

		public static string agT()
		{
			return czy[3418] ?? czz(3418, 66391, 12);
		}

		public static string agt()
		{
			return czy[3419] ?? czz(3419, 66403, 11);
		}

		public static string agU()
		{
			return czy[3420] ?? czz(3420, 66414, 11);
		}

		public static string agu()
		{
			return czy[3421] ?? czz(3421, 66425, 14);
		}

		public static string agV()
		{
			return czy[3422] ?? czz(3422, 66439, 65);
		}

		public static string agv()
		{
			return czy[3423] ?? czz(3423, 66504, 14);
		}

		public static string agW()
		{
			return czy[3424] ?? czz(3424, 66518, 12);
		}

		public static string agw()
		{
			return czy[3425] ?? czz(3425, 66530, 15);
		}

		public static string agX()
		{
			return czy[3426] ?? czz(3426, 66545, 11);
		}

		public static string agx()
		{
			return czy[3427] ?? czz(3427, 66556, 17);
		}

		public static string agY()
		{
			return czy[3428] ?? czz(3428, 66573, 17);
		}

		public static string agy()
		{
			return czy[3429] ?? czz(3429, 66590, 27);
		}

		public static string agZ()
		{
			return czy[3430] ?? czz(3430, 66617, 13);
		}

		public static string agz()
		{
			return czy[3431] ?? czz(3431, 66630, 4);
		}

		public static string aHA()
		{
			return czy[3432] ?? czz(3432, 66634, 5);
		}

		public static string aHa()
		{
			return czy[3433] ?? czz(3433, 66639, 8);
		}

		public static string aHB()
		{
			return czy[3434] ?? czz(3434, 66647, 9);
		}

		public static string aHb()
		{
			return czy[3435] ?? czz(3435, 66656, 8);
		}

		public static string aHC()
		{
			return czy[3436] ?? czz(3436, 66664, 10);
		}

		public static string aHc()
		{
			return czy[3437] ?? czz(3437, 66674, 9);
		}

		public static string aHD()
		{
			return czy[3438] ?? czz(3438, 66683, 8);
		}

		public static string aHd()
		{
			return czy[3439] ?? czz(3439, 66691, 9);
		}

		public static string aHE()
		{
			return czy[3440] ?? czz(3440, 66700, 15);
		}

		/// <summary>
		/// Slots 3441 and 3443 have counts of 52, with a span of 13 between them. 66715 plus 52
		/// gives 66767, and 66780 plus 52 gives 66832.
		/// </summary>
		public static string aHe()
		{
			return czy[3441] ?? czz(3441, 66715, 52);
		}

		public static string aHF()
		{
			return czy[3442] ?? czz(3442, 66767, 13);
		}

		public static string aHf()
		{
			return czy[3443] ?? czz(3443, 66780, 52);
		}

		public static string aHG()
		{
			return czy[3444] ?? czz(3444, 66832, 20);
		}

		public static string aHg()
		{
			return czy[3445] ?? czz(3445, 66852, 10);
		}

		public static string aHH()
		{
			return czy[3446] ?? czz(3446, 66862, 12);
		}

		public static string aHh()
		{
			return czy[3447] ?? czz(3447, 66874, 19);
		}

		public static string aHI()
		{
			return czy[3448] ?? czz(3448, 66893, 10);
		}

		public static string aHi()
		{
			return czy[3449] ?? czz(3449, 66903, 7);
		}

		public static string aHJ()
		{
			return czy[3450] ?? czz(3450, 66910, 16);
		}

		public static string aHj()
		{
			return czy[3451] ?? czz(3451, 66926, 22);
		}

		public static string aHK()
		{
			return czy[3452] ?? czz(3452, 66948, 29);
		}

		public static string aHk()
		{
			return czy[3453] ?? czz(3453, 66977, 12);
		}

		public static string aHL()
		{
			return czy[3454] ?? czz(3454, 66989, 15);
		}

		public static string aHl()
		{
			return czy[3455] ?? czz(3455, 67004, 6);
		}

		/// <summary>
		/// This group has the smallest counts in the file: 3 for slot 3456, then 2 for slot 3457.
		/// Positions step 67010, 67013, 67015.
		/// </summary>
		public static string aHM()
		{
			return czy[3456] ?? czz(3456, 67010, 3);
		}

		/// <summary>
		/// Slot 3457 has a count of 2, the smallest count passed anywhere here. Its span ends at
		/// 67015, which the next method uses as its start.
		/// </summary>
		public static string aHm()
		{
			return czy[3457] ?? czz(3457, 67013, 2);
		}

		public static string aHN()
		{
			return czy[3458] ?? czz(3458, 67015, 8);
		}

		public static string aHn()
		{
			return czy[3459] ?? czz(3459, 67023, 9);
		}

		public static string aHO()
		{
			return czy[3460] ?? czz(3460, 67032, 3);
		}

		public static string aHo()
		{
			return czy[3461] ?? czz(3461, 67035, 4);
		}

		public static string aHP()
		{
			return czy[3462] ?? czz(3462, 67039, 3);
		}

		public static string aHp()
		{
			return czy[3463] ?? czz(3463, 67042, 6);
		}

		public static string aHQ()
		{
			return czy[3464] ?? czz(3464, 67048, 6);
		}

		public static string aHq()
		{
			return czy[3465] ?? czz(3465, 67054, 10);
		}

		public static string aHR()
		{
			return czy[3466] ?? czz(3466, 67064, 17);
		}

		public static string aHr()
		{
			return czy[3467] ?? czz(3467, 67081, 39);
		}

		public static string aHS()
		{
			return czy[3468] ?? czz(3468, 67120, 12);
		}

		public static string aHs()
		{
			return czy[3469] ?? czz(3469, 67132, 6);
		}

		public static string aHT()
		{
			return czy[3470] ?? czz(3470, 67138, 51);
		}

		public static string aHt()
		{
			return czy[3471] ?? czz(3471, 67189, 7);
		}

		public static string aHU()
		{
			return czy[3472] ?? czz(3472, 67196, 12);
		}

		public static string aHu()
		{
			return czy[3473] ?? czz(3473, 67208, 9);
		}

		public static string aHV()
		{
			return czy[3474] ?? czz(3474, 67217, 9);
		}

		public static string aHv()
		{
			return czy[3475] ?? czz(3475, 67226, 17);
		}

		/// <summary>
		/// Slot 3476 spans 89 units, from 67243 to 67332. That is one of the few counts here above
		/// 80.
		/// </summary>
		public static string aHW()
		{
			return czy[3476] ?? czz(3476, 67243, 89);
		}

		public static string aHw()
		{
			return czy[3477] ?? czz(3477, 67332, 12);
		}

		public static string aHX()
		{
			return czy[3478] ?? czz(3478, 67344, 11);
		}

		public static string aHx()
		{
			return czy[3479] ?? czz(3479, 67355, 16);
		}

		public static string aHY()
		{
			return czy[3480] ?? czz(3480, 67371, 47);
		}

		public static string aHy()
		{
			return czy[3481] ?? czz(3481, 67418, 13);
		}

		public static string aHZ()
		{
			return czy[3482] ?? czz(3482, 67431, 11);
		}

		public static string aHz()
		{
			return czy[3483] ?? czz(3483, 67442, 14);
		}

		public static string ahA()
		{
			return czy[3484] ?? czz(3484, 67456, 47);
		}

		public static string aha()
		{
			return czy[3485] ?? czz(3485, 67503, 16);
		}

		public static string ahB()
		{
			return czy[3486] ?? czz(3486, 67519, 27);
		}

		public static string ahb()
		{
			return czy[3487] ?? czz(3487, 67546, 6);
		}

		public static string ahC()
		{
			return czy[3488] ?? czz(3488, 67552, 27);
		}

		public static string ahc()
		{
			return czy[3489] ?? czz(3489, 67579, 20);
		}

		public static string ahD()
		{
			return czy[3490] ?? czz(3490, 67599, 11);
		}

		public static string ahd()
		{
			return czy[3491] ?? czz(3491, 67610, 5);
		}

		public static string ahE()
		{
			return czy[3492] ?? czz(3492, 67615, 53);
		}

		public static string ahe()
		{
			return czy[3493] ?? czz(3493, 67668, 13);
		}

		public static string ahF()
		{
			return czy[3494] ?? czz(3494, 67681, 61);
		}

		public static string ahf()
		{
			return czy[3495] ?? czz(3495, 67742, 8);
		}

		public static string ahG()
		{
			return czy[3496] ?? czz(3496, 67750, 18);
		}

		public static string ahg()
		{
			return czy[3497] ?? czz(3497, 67768, 13);
		}

		public static string ahH()
		{
			return czy[3498] ?? czz(3498, 67781, 64);
		}

		public static string ahh()
		{
			return czy[3499] ?? czz(3499, 67845, 18);
		}

		public static string ahI()
		{
			return czy[3500] ?? czz(3500, 67863, 18);
		}

		public static string ahi()
		{
			return czy[3501] ?? czz(3501, 67881, 17);
		}

		/// <summary>
		/// Slot 3502 has a count of 77, carrying the position from 67898 to 67975 for slot 3503.
		/// </summary>
		public static string ahJ()
		{
			return czy[3502] ?? czz(3502, 67898, 77);
		}

		public static string ahj()
		{
			return czy[3503] ?? czz(3503, 67975, 21);
		}

		public static string ahK()
		{
			return czy[3504] ?? czz(3504, 67996, 11);
		}

		public static string ahk()
		{
			return czy[3505] ?? czz(3505, 68007, 10);
		}

		public static string ahL()
		{
			return czy[3506] ?? czz(3506, 68017, 16);
		}

		public static string ahl()
		{
			return czy[3507] ?? czz(3507, 68033, 8);
		}

		public static string ahM()
		{
			return czy[3508] ?? czz(3508, 68041, 5);
		}

		public static string ahm()
		{
			return czy[3509] ?? czz(3509, 68046, 4);
		}

		public static string ahN()
		{
			return czy[3510] ?? czz(3510, 68050, 4);
		}

		public static string ahn()
		{
			return czy[3511] ?? czz(3511, 68054, 6);
		}

		public static string ahO()
		{
			return czy[3512] ?? czz(3512, 68060, 13);
		}

		public static string aho()
		{
			return czy[3513] ?? czz(3513, 68073, 9);
		}

		public static string ahP()
		{
			return czy[3514] ?? czz(3514, 68082, 24);
		}

		public static string ahp()
		{
			return czy[3515] ?? czz(3515, 68106, 23);
		}

		public static string ahQ()
		{
			return czy[3516] ?? czz(3516, 68129, 21);
		}

		public static string ahq()
		{
			return czy[3517] ?? czz(3517, 68150, 15);
		}

		public static string ahR()
		{
			return czy[3518] ?? czz(3518, 68165, 6);
		}

		public static string ahr()
		{
			return czy[3519] ?? czz(3519, 68171, 14);
		}

		public static string ahS()
		{
			return czy[3520] ?? czz(3520, 68185, 12);
		}

		public static string ahs()
		{
			return czy[3521] ?? czz(3521, 68197, 7);
		}

		public static string ahT()
		{
			return czy[3522] ?? czz(3522, 68204, 4);
		}

		public static string aht()
		{
			return czy[3523] ?? czz(3523, 68208, 12);
		}

		/// <summary>
		/// Slot 3524 spans 70 units, 68220 to 68290. It is followed by a count of 33 that ends at
		/// 68323.
		/// </summary>
		public static string ahU()
		{
			return czy[3524] ?? czz(3524, 68220, 70);
		}

		public static string ahu()
		{
			return czy[3525] ?? czz(3525, 68290, 33);
		}

		public static string ahV()
		{
			return czy[3526] ?? czz(3526, 68323, 9);
		}

		public static string ahv()
		{
			return czy[3527] ?? czz(3527, 68332, 26);
		}

		public static string ahW()
		{
			return czy[3528] ?? czz(3528, 68358, 10);
		}

		public static string ahw()
		{
			return czy[3529] ?? czz(3529, 68368, 16);
		}

		public static string ahX()
		{
			return czy[3530] ?? czz(3530, 68384, 20);
		}

		public static string ahx()
		{
			return czy[3531] ?? czz(3531, 68404, 11);
		}

		public static string ahY()
		{
			return czy[3532] ?? czz(3532, 68415, 5);
		}

		public static string ahy()
		{
			return czy[3533] ?? czz(3533, 68420, 15);
		}

		public static string ahZ()
		{
			return czy[3534] ?? czz(3534, 68435, 10);
		}

		public static string ahz()
		{
			return czy[3535] ?? czz(3535, 68445, 17);
		}

		public static string aIA()
		{
			return czy[3536] ?? czz(3536, 68462, 12);
		}

		public static string aIa()
		{
			return czy[3537] ?? czz(3537, 68474, 11);
		}

		public static string aIB()
		{
			return czy[3538] ?? czz(3538, 68485, 15);
		}

		public static string aIb()
		{
			return czy[3539] ?? czz(3539, 68500, 7);
		}

		public static string aIC()
		{
			return czy[3540] ?? czz(3540, 68507, 27);
		}

		public static string aIc()
		{
			return czy[3541] ?? czz(3541, 68534, 4);
		}

		public static string aID()
		{
			return czy[3542] ?? czz(3542, 68538, 17);
		}

		public static string aId()
		{
			return czy[3543] ?? czz(3543, 68555, 9);
		}

		public static string aIE()
		{
			return czy[3544] ?? czz(3544, 68564, 47);
		}

		public static string aIe()
		{
			return czy[3545] ?? czz(3545, 68611, 14);
		}

		public static string aIF()
		{
			return czy[3546] ?? czz(3546, 68625, 36);
		}

		public static string aIf()
		{
			return czy[3547] ?? czz(3547, 68661, 7);
		}

		public static string aIG()
		{
			return czy[3548] ?? czz(3548, 68668, 6);
		}

		public static string aIg()
		{
			return czy[3549] ?? czz(3549, 68674, 20);
		}

		/// <summary>
		/// Slot 3550 has the largest count of any method here, 231 units from 68694 to 68925.
		/// Editing this count would shift every later position, down to the last one.
		/// </summary>
		public static string aIH()
		{
			return czy[3550] ?? czz(3550, 68694, 231);
		}

		public static string aIh()
		{
			return czy[3551] ?? czz(3551, 68925, 48);
		}

		public static string aII()
		{
			return czy[3552] ?? czz(3552, 68973, 47);
		}

		public static string aIi()
		{
			return czy[3553] ?? czz(3553, 69020, 24);
		}

		public static string aIJ()
		{
			return czy[3554] ?? czz(3554, 69044, 14);
		}

		public static string aIj()
		{
			return czy[3555] ?? czz(3555, 69058, 16);
		}

		public static string aIK()
		{
			return czy[3556] ?? czz(3556, 69074, 9);
		}

		public static string aIk()
		{
			return czy[3557] ?? czz(3557, 69083, 15);
		}

		public static string aIL()
		{
			return czy[3558] ?? czz(3558, 69098, 25);
		}

		public static string aIl()
		{
			return czy[3559] ?? czz(3559, 69123, 9);
		}

		public static string aIM()
		{
			return czy[3560] ?? czz(3560, 69132, 9);
		}

		public static string aIm()
		{
			return czy[3561] ?? czz(3561, 69141, 15);
		}

		public static string aIN()
		{
			return czy[3562] ?? czz(3562, 69156, 17);
		}

		public static string aIn()
		{
			return czy[3563] ?? czz(3563, 69173, 16);
		}

		public static string aIO()
		{
			return czy[3564] ?? czz(3564, 69189, 11);
		}

		public static string aIo()
		{
			return czy[3565] ?? czz(3565, 69200, 15);
		}

		public static string aIP()
		{
			return czy[3566] ?? czz(3566, 69215, 6);
		}

		public static string aIp()
		{
			return czy[3567] ?? czz(3567, 69221, 7);
		}

		public static string aIQ()
		{
			return czy[3568] ?? czz(3568, 69228, 5);
		}

		public static string aIq()
		{
			return czy[3569] ?? czz(3569, 69233, 7);
		}

		public static string aIR()
		{
			return czy[3570] ?? czz(3570, 69240, 26);
		}

		/// <summary>
		/// Slot 3571 has the second-largest count, 151, taking the position from 69266 to 69417.
		/// The next method, for slot 3572, continues from 69417.
		/// </summary>
		public static string aIr()
		{
			return czy[3571] ?? czz(3571, 69266, 151);
		}

		public static string aIS()
		{
			return czy[3572] ?? czz(3572, 69417, 20);
		}

		public static string aIs()
		{
			return czy[3573] ?? czz(3573, 69437, 22);
		}

		public static string aIT()
		{
			return czy[3574] ?? czz(3574, 69459, 17);
		}

		public static string aIt()
		{
			return czy[3575] ?? czz(3575, 69476, 21);
		}

		public static string aIU()
		{
			return czy[3576] ?? czz(3576, 69497, 17);
		}

		public static string aIu()
		{
			return czy[3577] ?? czz(3577, 69514, 10);
		}

		public static string aIV()
		{
			return czy[3578] ?? czz(3578, 69524, 12);
		}

		public static string aIv()
		{
			return czy[3579] ?? czz(3579, 69536, 7);
		}

		public static string aIW()
		{
			return czy[3580] ?? czz(3580, 69543, 7);
		}

		public static string aIw()
		{
			return czy[3581] ?? czz(3581, 69550, 7);
		}

		/// <summary>
		/// Slot 3582 covers 3 units, from 69557 to 69560, so the last method in the list starts at
		/// 69560.
		/// </summary>
		public static string aIX()
		{
			return czy[3582] ?? czz(3582, 69557, 3);
		}

		/// <summary>
		/// The last accessor uses slot 3583 with a span from 69560 to 69575. Across the whole run,
		/// positions advance by 69575 minus 62024, or 7551 units, over 349 slots. A method added
		/// after this one would use slot 3584 and start at 69575 to keep the run unbroken.
		/// </summary>
		public static string aIx()
		{
			return czy[3583] ?? czz(3583, 69560, 15);
		}
	}
}
