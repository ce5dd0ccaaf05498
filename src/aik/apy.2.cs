/*
 * Each parameterless static method returns the string for one fixed slot of czy, from index 1825
 * through 2179, with one slot per method in declaration order. A method reads its slot once into a
 * local. A non-null value is returned as it is. A null value sends the call to czz with the same
 * index, a start position and a width. The starts chain, so each start equals the previous
 * method's start plus its width, and the spans cover 40896 up to 43648 with no gap or overlap.
 * Nothing here writes czy, so whether a later call skips czz depends entirely on czz.
 */
namespace aik;

internal partial class apy
{
	/// <summary>
	/// First slot of this part of the class: index 1825, whose fallback span starts at 40896 with
	/// width 3. The caller gets a string either way and cannot tell which path produced it.
	/// </summary>
	public static string rc()
	{
		// The element is read once into a local, so the null test and the returned value come from
		// the same read, even if slot 1825 changes between them. czy must accept index 1825, or
		// this line throws before any fallback can run.
		string text = czy[1825];
		// Only null selects the fallback. An empty string stored in the slot counts as a real
		// value and is returned without calling czz.
		if (text == null)
		{
			// The slot index is passed again so czz receives the same number that was just read.
			// The span 40896 with width 3 ends where the next method's span begins: 40896 + 3 =
			// 40899. Any exception from czz reaches the caller unchanged, because no method here
			// catches anything, and a null result from czz is returned as null.
			return czz(1825, 40896, 3);
		}
		// On this path no call to czz happens, so the whole cost is one indexed read and one
		// comparison.
		return text;
	}

	/// <summary>
	/// Index 1826 is one past rc's slot. Its start 40899 is rc's 40896 plus rc's width 3, the rule
	/// each following method keeps.
	/// </summary>
	public static string rD()
	{
		string text = czy[1826];
		if (text == null)
		{
			// If the 3 passed here were changed, the span would overlap rd's start 40902 or leave
			// a gap before it. Every later start would then need to shift by the same difference.
			return czz(1826, 40899, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1827 with start 40902. In the width-3 run the start follows 40896 + 3 × (index −
	/// 1825): 3 × 2 = 6, so 40896 + 6 = 40902.
	/// </summary>
	public static string rd()
	{
		string text = czy[1827];
		if (text == null)
		{
			// The width stays 3 here. Adding it gives rE's start 40905, which appears verbatim in
			// the next method.
			return czz(1827, 40902, 3);
		}
		return text;
	}

	public static string rE()
	{
		string text = czy[1828];
		if (text == null)
		{
			return czz(1828, 40905, 3);
		}
		return text;
	}

	public static string re()
	{
		string text = czy[1829];
		if (text == null)
		{
			return czz(1829, 40908, 3);
		}
		return text;
	}

	public static string rF()
	{
		string text = czy[1830];
		if (text == null)
		{
			return czz(1830, 40911, 3);
		}
		return text;
	}

	public static string rf()
	{
		string text = czy[1831];
		if (text == null)
		{
			return czz(1831, 40914, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1832 is 7 slots past 1825, so its start is 40896 + 7 × 3 = 40917, which matches the
	/// literal in its call.
	/// </summary>
	public static string rG()
	{
		string text = czy[1832];
		if (text == null)
		{
			return czz(1832, 40917, 3);
		}
		return text;
	}

	public static string rg()
	{
		string text = czy[1833];
		if (text == null)
		{
			return czz(1833, 40920, 3);
		}
		return text;
	}

	public static string rH()
	{
		string text = czy[1834];
		if (text == null)
		{
			return czz(1834, 40923, 3);
		}
		return text;
	}

	public static string rh()
	{
		string text = czy[1835];
		if (text == null)
		{
			return czz(1835, 40926, 3);
		}
		return text;
	}

	public static string rI()
	{
		string text = czy[1836];
		if (text == null)
		{
			return czz(1836, 40929, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1837: 12 slots past the first, so 40896 + 36 = 40932. Changing either number alone
	/// would break the pairing with its neighbours.
	/// </summary>
	public static string ri()
	{
		string text = czy[1837];
		if (text == null)
		{
			return czz(1837, 40932, 3);
		}
		return text;
	}

	public static string rJ()
	{
		string text = czy[1838];
		if (text == null)
		{
			return czz(1838, 40935, 3);
		}
		return text;
	}

	public static string rj()
	{
		string text = czy[1839];
		if (text == null)
		{
			return czz(1839, 40938, 3);
		}
		return text;
	}

	public static string rK()
	{
		string text = czy[1840];
		if (text == null)
		{
			return czz(1840, 40941, 3);
		}
		return text;
	}

	public static string rk()
	{
		string text = czy[1841];
		if (text == null)
		{
			return czz(1841, 40944, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1842 and start 40947 (17 × 3 = 51 past 40896). As in the others, a null slot reaches
	/// czz, and a filled one does not.
	/// </summary>
	public static string rL()
	{
		string text = czy[1842];
		if (text == null)
		{
			return czz(1842, 40947, 3);
		}
		return text;
	}

	public static string rl()
	{
		string text = czy[1843];
		if (text == null)
		{
			return czz(1843, 40950, 3);
		}
		return text;
	}

	public static string rM()
	{
		string text = czy[1844];
		if (text == null)
		{
			return czz(1844, 40953, 3);
		}
		return text;
	}

	public static string rm()
	{
		string text = czy[1845];
		if (text == null)
		{
			return czz(1845, 40956, 3);
		}
		return text;
	}

	public static string rN()
	{
		string text = czy[1846];
		if (text == null)
		{
			return czz(1846, 40959, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1847, start 40962: 22 slots after 1825, at three positions each.
	/// </summary>
	public static string rn()
	{
		string text = czy[1847];
		if (text == null)
		{
			return czz(1847, 40962, 3);
		}
		return text;
	}

	public static string rO()
	{
		string text = czy[1848];
		if (text == null)
		{
			return czz(1848, 40965, 3);
		}
		return text;
	}

	public static string ro()
	{
		string text = czy[1849];
		if (text == null)
		{
			return czz(1849, 40968, 3);
		}
		return text;
	}

	public static string rP()
	{
		string text = czy[1850];
		if (text == null)
		{
			return czz(1850, 40971, 3);
		}
		return text;
	}

	public static string rp()
	{
		string text = czy[1851];
		if (text == null)
		{
			return czz(1851, 40974, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1852 at 40977, 27 × 3 = 81 past the first start. The width-3 run is still unbroken.
	/// </summary>
	public static string rQ()
	{
		string text = czy[1852];
		if (text == null)
		{
			return czz(1852, 40977, 3);
		}
		return text;
	}

	public static string rq()
	{
		string text = czy[1853];
		if (text == null)
		{
			return czz(1853, 40980, 3);
		}
		return text;
	}

	public static string rR()
	{
		string text = czy[1854];
		if (text == null)
		{
			return czz(1854, 40983, 3);
		}
		return text;
	}

	public static string rr()
	{
		string text = czy[1855];
		if (text == null)
		{
			return czz(1855, 40986, 3);
		}
		return text;
	}

	public static string rS()
	{
		string text = czy[1856];
		if (text == null)
		{
			return czz(1856, 40989, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1857 at 40992, 32 × 3 = 96 past 40896.
	/// </summary>
	public static string rs()
	{
		string text = czy[1857];
		if (text == null)
		{
			return czz(1857, 40992, 3);
		}
		return text;
	}

	public static string rT()
	{
		string text = czy[1858];
		if (text == null)
		{
			return czz(1858, 40995, 3);
		}
		return text;
	}

	public static string rt()
	{
		string text = czy[1859];
		if (text == null)
		{
			return czz(1859, 40998, 3);
		}
		return text;
	}

	public static string rU()
	{
		string text = czy[1860];
		if (text == null)
		{
			return czz(1860, 41001, 3);
		}
		return text;
	}

	public static string ru()
	{
		string text = czy[1861];
		if (text == null)
		{
			return czz(1861, 41004, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1862 at 41007. The slot index and the start grow together, one slot per three
	/// positions.
	/// </summary>
	public static string rV()
	{
		string text = czy[1862];
		if (text == null)
		{
			return czz(1862, 41007, 3);
		}
		return text;
	}

	public static string rv()
	{
		string text = czy[1863];
		if (text == null)
		{
			return czz(1863, 41010, 3);
		}
		return text;
	}

	public static string rW()
	{
		string text = czy[1864];
		if (text == null)
		{
			return czz(1864, 41013, 3);
		}
		return text;
	}

	public static string rw()
	{
		string text = czy[1865];
		if (text == null)
		{
			return czz(1865, 41016, 3);
		}
		return text;
	}

	public static string rX()
	{
		string text = czy[1866];
		if (text == null)
		{
			return czz(1866, 41019, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1867 at 41022, 42 × 3 = 126 past the first start.
	/// </summary>
	public static string rx()
	{
		string text = czy[1867];
		if (text == null)
		{
			return czz(1867, 41022, 3);
		}
		return text;
	}

	public static string rY()
	{
		string text = czy[1868];
		if (text == null)
		{
			return czz(1868, 41025, 3);
		}
		return text;
	}

	public static string ry()
	{
		string text = czy[1869];
		if (text == null)
		{
			return czz(1869, 41028, 3);
		}
		return text;
	}

	public static string rZ()
	{
		string text = czy[1870];
		if (text == null)
		{
			return czz(1870, 41031, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1871 at 41034. The next method, SA, continues with 1872 and 41037, so names switching
	/// letter case does not interrupt the sequence.
	/// </summary>
	public static string rz()
	{
		string text = czy[1871];
		if (text == null)
		{
			return czz(1871, 41034, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1872, start 41037: 47 × 3 = 141 past 40896.
	/// </summary>
	public static string SA()
	{
		string text = czy[1872];
		if (text == null)
		{
			return czz(1872, 41037, 3);
		}
		return text;
	}

	public static string Sa()
	{
		string text = czy[1873];
		if (text == null)
		{
			return czz(1873, 41040, 3);
		}
		return text;
	}

	public static string SB()
	{
		string text = czy[1874];
		if (text == null)
		{
			return czz(1874, 41043, 3);
		}
		return text;
	}

	public static string Sb()
	{
		string text = czy[1875];
		if (text == null)
		{
			return czz(1875, 41046, 3);
		}
		return text;
	}

	public static string SC()
	{
		string text = czy[1876];
		if (text == null)
		{
			return czz(1876, 41049, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1877 at 41052. The same read-then-fallback shape as rc, with the values shifted by 52
	/// slots.
	/// </summary>
	public static string Sc()
	{
		string text = czy[1877];
		if (text == null)
		{
			return czz(1877, 41052, 3);
		}
		return text;
	}

	public static string SD()
	{
		string text = czy[1878];
		if (text == null)
		{
			return czz(1878, 41055, 3);
		}
		return text;
	}

	public static string Sd()
	{
		string text = czy[1879];
		if (text == null)
		{
			return czz(1879, 41058, 3);
		}
		return text;
	}

	public static string SE()
	{
		string text = czy[1880];
		if (text == null)
		{
			return czz(1880, 41061, 3);
		}
		return text;
	}

	public static string Se()
	{
		string text = czy[1881];
		if (text == null)
		{
			return czz(1881, 41064, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1882 at 41067, 57 × 3 = 171 past the first start.
	/// </summary>
	public static string SF()
	{
		string text = czy[1882];
		if (text == null)
		{
			return czz(1882, 41067, 3);
		}
		return text;
	}

	public static string Sf()
	{
		string text = czy[1883];
		if (text == null)
		{
			return czz(1883, 41070, 3);
		}
		return text;
	}

	public static string SG()
	{
		string text = czy[1884];
		if (text == null)
		{
			return czz(1884, 41073, 3);
		}
		return text;
	}

	public static string Sg()
	{
		string text = czy[1885];
		if (text == null)
		{
			return czz(1885, 41076, 3);
		}
		return text;
	}

	public static string SH()
	{
		string text = czy[1886];
		if (text == null)
		{
			return czz(1886, 41079, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1887 at 41082. No method here writes czy, so a slot left null keeps sending each call
	/// to czz.
	/// </summary>
	public static string Sh()
	{
		string text = czy[1887];
		if (text == null)
		{
			return czz(1887, 41082, 3);
		}
		return text;
	}

	public static string SI()
	{
		string text = czy[1888];
		if (text == null)
		{
			return czz(1888, 41085, 3);
		}
		return text;
	}

	public static string Si()
	{
		string text = czy[1889];
		if (text == null)
		{
			return czz(1889, 41088, 3);
		}
		return text;
	}

	public static string SJ()
	{
		string text = czy[1890];
		if (text == null)
		{
			return czz(1890, 41091, 3);
		}
		return text;
	}

	public static string Sj()
	{
		string text = czy[1891];
		if (text == null)
		{
			return czz(1891, 41094, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1892 at 41097, 67 × 3 = 201 past 40896.
	/// </summary>
	public static string SK()
	{
		string text = czy[1892];
		if (text == null)
		{
			return czz(1892, 41097, 3);
		}
		return text;
	}

	public static string Sk()
	{
		string text = czy[1893];
		if (text == null)
		{
			return czz(1893, 41100, 3);
		}
		return text;
	}

	public static string SL()
	{
		string text = czy[1894];
		if (text == null)
		{
			return czz(1894, 41103, 3);
		}
		return text;
	}

	public static string Sl()
	{
		string text = czy[1895];
		if (text == null)
		{
			return czz(1895, 41106, 3);
		}
		return text;
	}

	public static string SM()
	{
		string text = czy[1896];
		if (text == null)
		{
			return czz(1896, 41109, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1897 at 41112. The index and the start both stay below anything used by later methods,
	/// so no two methods share a slot or a start.
	/// </summary>
	public static string Sm()
	{
		string text = czy[1897];
		if (text == null)
		{
			return czz(1897, 41112, 3);
		}
		return text;
	}

	public static string SN()
	{
		string text = czy[1898];
		if (text == null)
		{
			return czz(1898, 41115, 3);
		}
		return text;
	}

	public static string Sn()
	{
		string text = czy[1899];
		if (text == null)
		{
			return czz(1899, 41118, 3);
		}
		return text;
	}

	public static string SO()
	{
		string text = czy[1900];
		if (text == null)
		{
			return czz(1900, 41121, 3);
		}
		return text;
	}

	public static string So()
	{
		string text = czy[1901];
		if (text == null)
		{
			return czz(1901, 41124, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1902 at 41127, 77 × 3 = 231 past the first start.
	/// </summary>
	public static string SP()
	{
		string text = czy[1902];
		if (text == null)
		{
			return czz(1902, 41127, 3);
		}
		return text;
	}

	public static string Sp()
	{
		string text = czy[1903];
		if (text == null)
		{
			return czz(1903, 41130, 3);
		}
		return text;
	}

	public static string SQ()
	{
		string text = czy[1904];
		if (text == null)
		{
			return czz(1904, 41133, 3);
		}
		return text;
	}

	public static string Sq()
	{
		string text = czy[1905];
		if (text == null)
		{
			return czz(1905, 41136, 3);
		}
		return text;
	}

	public static string SR()
	{
		string text = czy[1906];
		if (text == null)
		{
			return czz(1906, 41139, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1907 at 41142. The width is still 3.
	/// </summary>
	public static string Sr()
	{
		string text = czy[1907];
		if (text == null)
		{
			return czz(1907, 41142, 3);
		}
		return text;
	}

	public static string SS()
	{
		string text = czy[1908];
		if (text == null)
		{
			return czz(1908, 41145, 3);
		}
		return text;
	}

	public static string Ss()
	{
		string text = czy[1909];
		if (text == null)
		{
			return czz(1909, 41148, 3);
		}
		return text;
	}

	public static string ST()
	{
		string text = czy[1910];
		if (text == null)
		{
			return czz(1910, 41151, 3);
		}
		return text;
	}

	public static string St()
	{
		string text = czy[1911];
		if (text == null)
		{
			return czz(1911, 41154, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1912 at 41157, 87 × 3 = 261 past 40896.
	/// </summary>
	public static string SU()
	{
		string text = czy[1912];
		if (text == null)
		{
			return czz(1912, 41157, 3);
		}
		return text;
	}

	public static string Su()
	{
		string text = czy[1913];
		if (text == null)
		{
			return czz(1913, 41160, 3);
		}
		return text;
	}

	public static string SV()
	{
		string text = czy[1914];
		if (text == null)
		{
			return czz(1914, 41163, 3);
		}
		return text;
	}

	public static string Sv()
	{
		string text = czy[1915];
		if (text == null)
		{
			return czz(1915, 41166, 3);
		}
		return text;
	}

	public static string SW()
	{
		string text = czy[1916];
		if (text == null)
		{
			return czz(1916, 41169, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1917 at 41172. Callers get whatever czy holds or czz yields, with no trimming or
	/// checking in between.
	/// </summary>
	public static string Sw()
	{
		string text = czy[1917];
		if (text == null)
		{
			return czz(1917, 41172, 3);
		}
		return text;
	}

	public static string SX()
	{
		string text = czy[1918];
		if (text == null)
		{
			return czz(1918, 41175, 3);
		}
		return text;
	}

	public static string Sx()
	{
		string text = czy[1919];
		if (text == null)
		{
			return czz(1919, 41178, 3);
		}
		return text;
	}

	public static string SY()
	{
		string text = czy[1920];
		if (text == null)
		{
			return czz(1920, 41181, 3);
		}
		return text;
	}

	public static string Sy()
	{
		string text = czy[1921];
		if (text == null)
		{
			return czz(1921, 41184, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1922 at 41187, 97 × 3 = 291 past the first start.
	/// </summary>
	public static string SZ()
	{
		string text = czy[1922];
		if (text == null)
		{
			return czz(1922, 41187, 3);
		}
		return text;
	}

	public static string Sz()
	{
		string text = czy[1923];
		if (text == null)
		{
			return czz(1923, 41190, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1924, the hundredth slot from 1825. With every earlier width equal to 3, its start is
	/// 40896 + 99 × 3 = 41193, and it closes the first unbroken width-3 run.
	/// </summary>
	public static string sA()
	{
		string text = czy[1924];
		if (text == null)
		{
			return czz(1924, 41193, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1925 starts at 41196 but passes width 2, the first width in this file that is not 3.
	/// </summary>
	public static string sa()
	{
		string text = czy[1925];
		if (text == null)
		{
			// Width 2 here means the next start is 41196 + 2 = 41198, not 41199. From here until
			// sI, starts are one less than the formula 40896 + 3 × (index − 1825) gives.
			return czz(1925, 41196, 2);
		}
		return text;
	}

	/// <summary>
	/// Index 1926 at 41198. The formula gives 40896 + 303 = 41199, minus 1 for sa's shorter span,
	/// which equals 41198.
	/// </summary>
	public static string sB()
	{
		string text = czy[1926];
		if (text == null)
		{
			// Width 3 again, so Sb's start is 41201. The one-position shift carries forward
			// unchanged.
			return czz(1926, 41198, 3);
		}
		return text;
	}

	public static string sb()
	{
		string text = czy[1927];
		if (text == null)
		{
			return czz(1927, 41201, 3);
		}
		return text;
	}

	public static string sC()
	{
		string text = czy[1928];
		if (text == null)
		{
			return czz(1928, 41204, 3);
		}
		return text;
	}

	public static string sc()
	{
		string text = czy[1929];
		if (text == null)
		{
			return czz(1929, 41207, 3);
		}
		return text;
	}

	public static string sD()
	{
		string text = czy[1930];
		if (text == null)
		{
			return czz(1930, 41210, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1931 at 41213: 40896 + 3 × 106 − 1 = 41213, keeping the shift that sa introduced.
	/// </summary>
	public static string sd()
	{
		string text = czy[1931];
		if (text == null)
		{
			return czz(1931, 41213, 3);
		}
		return text;
	}

	public static string sE()
	{
		string text = czy[1932];
		if (text == null)
		{
			return czz(1932, 41216, 3);
		}
		return text;
	}

	public static string se()
	{
		string text = czy[1933];
		if (text == null)
		{
			return czz(1933, 41219, 3);
		}
		return text;
	}

	public static string sF()
	{
		string text = czy[1934];
		if (text == null)
		{
			return czz(1934, 41222, 3);
		}
		return text;
	}

	public static string sf()
	{
		string text = czy[1935];
		if (text == null)
		{
			return czz(1935, 41225, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1936 at 41228, which is 40896 + 333 − 1.
	/// </summary>
	public static string sG()
	{
		string text = czy[1936];
		if (text == null)
		{
			return czz(1936, 41228, 3);
		}
		return text;
	}

	public static string sg()
	{
		string text = czy[1937];
		if (text == null)
		{
			return czz(1937, 41231, 3);
		}
		return text;
	}

	public static string sH()
	{
		string text = czy[1938];
		if (text == null)
		{
			return czz(1938, 41234, 3);
		}
		return text;
	}

	public static string sh()
	{
		string text = czy[1939];
		if (text == null)
		{
			return czz(1939, 41237, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1940 at 41240, the second and last width-2 slot in the run before Th.
	/// </summary>
	public static string sI()
	{
		string text = czy[1940];
		if (text == null)
		{
			// This width of 2 adds a second one-position shift, so later starts sit 2 below the
			// width-3 formula.
			return czz(1940, 41240, 2);
		}
		return text;
	}

	/// <summary>
	/// Index 1941 at 41242: 41240 + 2. Checked against the formula, 40896 + 348 − 2 = 41242.
	/// </summary>
	public static string si()
	{
		string text = czy[1941];
		if (text == null)
		{
			// Back to width 3, so sJ starts at 41245.
			return czz(1941, 41242, 3);
		}
		return text;
	}

	public static string sJ()
	{
		string text = czy[1942];
		if (text == null)
		{
			return czz(1942, 41245, 3);
		}
		return text;
	}

	public static string sj()
	{
		string text = czy[1943];
		if (text == null)
		{
			return czz(1943, 41248, 3);
		}
		return text;
	}

	public static string sK()
	{
		string text = czy[1944];
		if (text == null)
		{
			return czz(1944, 41251, 3);
		}
		return text;
	}

	public static string sk()
	{
		string text = czy[1945];
		if (text == null)
		{
			return czz(1945, 41254, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1946 at 41257, which is 40896 + 363 − 2.
	/// </summary>
	public static string sL()
	{
		string text = czy[1946];
		if (text == null)
		{
			return czz(1946, 41257, 3);
		}
		return text;
	}

	public static string sl()
	{
		string text = czy[1947];
		if (text == null)
		{
			return czz(1947, 41260, 3);
		}
		return text;
	}

	public static string sM()
	{
		string text = czy[1948];
		if (text == null)
		{
			return czz(1948, 41263, 3);
		}
		return text;
	}

	public static string sm()
	{
		string text = czy[1949];
		if (text == null)
		{
			return czz(1949, 41266, 3);
		}
		return text;
	}

	public static string sN()
	{
		string text = czy[1950];
		if (text == null)
		{
			return czz(1950, 41269, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1951 at 41272, which is 40896 + 378 − 2. Each method still reads only its own slot.
	/// </summary>
	public static string sn()
	{
		string text = czy[1951];
		if (text == null)
		{
			return czz(1951, 41272, 3);
		}
		return text;
	}

	public static string sO()
	{
		string text = czy[1952];
		if (text == null)
		{
			return czz(1952, 41275, 3);
		}
		return text;
	}

	public static string so()
	{
		string text = czy[1953];
		if (text == null)
		{
			return czz(1953, 41278, 3);
		}
		return text;
	}

	public static string sP()
	{
		string text = czy[1954];
		if (text == null)
		{
			return czz(1954, 41281, 3);
		}
		return text;
	}

	public static string sp()
	{
		string text = czy[1955];
		if (text == null)
		{
			return czz(1955, 41284, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1956 at 41287, with the same two-position shift as its neighbours.
	/// </summary>
	public static string sQ()
	{
		string text = czy[1956];
		if (text == null)
		{
			return czz(1956, 41287, 3);
		}
		return text;
	}

	public static string sq()
	{
		string text = czy[1957];
		if (text == null)
		{
			return czz(1957, 41290, 3);
		}
		return text;
	}

	public static string sR()
	{
		string text = czy[1958];
		if (text == null)
		{
			return czz(1958, 41293, 3);
		}
		return text;
	}

	public static string sr()
	{
		string text = czy[1959];
		if (text == null)
		{
			return czz(1959, 41296, 3);
		}
		return text;
	}

	public static string sS()
	{
		string text = czy[1960];
		if (text == null)
		{
			return czz(1960, 41299, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1961 at 41302, which is 40896 + 408 − 2.
	/// </summary>
	public static string ss()
	{
		string text = czy[1961];
		if (text == null)
		{
			return czz(1961, 41302, 3);
		}
		return text;
	}

	public static string sT()
	{
		string text = czy[1962];
		if (text == null)
		{
			return czz(1962, 41305, 3);
		}
		return text;
	}

	public static string st()
	{
		string text = czy[1963];
		if (text == null)
		{
			return czz(1963, 41308, 3);
		}
		return text;
	}

	public static string sU()
	{
		string text = czy[1964];
		if (text == null)
		{
			return czz(1964, 41311, 3);
		}
		return text;
	}

	public static string su()
	{
		string text = czy[1965];
		if (text == null)
		{
			return czz(1965, 41314, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1966 at 41317. The width stays 3.
	/// </summary>
	public static string sV()
	{
		string text = czy[1966];
		if (text == null)
		{
			return czz(1966, 41317, 3);
		}
		return text;
	}

	public static string sv()
	{
		string text = czy[1967];
		if (text == null)
		{
			return czz(1967, 41320, 3);
		}
		return text;
	}

	public static string sW()
	{
		string text = czy[1968];
		if (text == null)
		{
			return czz(1968, 41323, 3);
		}
		return text;
	}

	public static string sw()
	{
		string text = czy[1969];
		if (text == null)
		{
			return czz(1969, 41326, 3);
		}
		return text;
	}

	public static string sX()
	{
		string text = czy[1970];
		if (text == null)
		{
			return czz(1970, 41329, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1971 at 41332, which is 40896 + 438 − 2.
	/// </summary>
	public static string sx()
	{
		string text = czy[1971];
		if (text == null)
		{
			return czz(1971, 41332, 3);
		}
		return text;
	}

	public static string sY()
	{
		string text = czy[1972];
		if (text == null)
		{
			return czz(1972, 41335, 3);
		}
		return text;
	}

	public static string sy()
	{
		string text = czy[1973];
		if (text == null)
		{
			return czz(1973, 41338, 3);
		}
		return text;
	}

	public static string sZ()
	{
		string text = czy[1974];
		if (text == null)
		{
			return czz(1974, 41341, 3);
		}
		return text;
	}

	public static string sz()
	{
		string text = czy[1975];
		if (text == null)
		{
			return czz(1975, 41344, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1976 at 41347. The same lookup shape continues with no extra arguments.
	/// </summary>
	public static string TA()
	{
		string text = czy[1976];
		if (text == null)
		{
			return czz(1976, 41347, 3);
		}
		return text;
	}

	public static string Ta()
	{
		string text = czy[1977];
		if (text == null)
		{
			return czz(1977, 41350, 3);
		}
		return text;
	}

	public static string TB()
	{
		string text = czy[1978];
		if (text == null)
		{
			return czz(1978, 41353, 3);
		}
		return text;
	}

	public static string Tb()
	{
		string text = czy[1979];
		if (text == null)
		{
			return czz(1979, 41356, 3);
		}
		return text;
	}

	public static string TC()
	{
		string text = czy[1980];
		if (text == null)
		{
			return czz(1980, 41359, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1981 at 41362, which is 40896 + 468 − 2.
	/// </summary>
	public static string Tc()
	{
		string text = czy[1981];
		if (text == null)
		{
			return czz(1981, 41362, 3);
		}
		return text;
	}

	public static string TD()
	{
		string text = czy[1982];
		if (text == null)
		{
			return czz(1982, 41365, 3);
		}
		return text;
	}

	public static string Td()
	{
		string text = czy[1983];
		if (text == null)
		{
			return czz(1983, 41368, 3);
		}
		return text;
	}

	public static string TE()
	{
		string text = czy[1984];
		if (text == null)
		{
			return czz(1984, 41371, 3);
		}
		return text;
	}

	public static string Te()
	{
		string text = czy[1985];
		if (text == null)
		{
			return czz(1985, 41374, 3);
		}
		return text;
	}

	public static string TF()
	{
		string text = czy[1986];
		if (text == null)
		{
			return czz(1986, 41377, 3);
		}
		return text;
	}

	public static string Tf()
	{
		string text = czy[1987];
		if (text == null)
		{
			return czz(1987, 41380, 3);
		}
		return text;
	}

	public static string TG()
	{
		string text = czy[1988];
		if (text == null)
		{
			return czz(1988, 41383, 3);
		}
		return text;
	}

	public static string Tg()
	{
		string text = czy[1989];
		if (text == null)
		{
			return czz(1989, 41386, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1990 at 41389, the last width-3 slot: 40896 + 495 − 2 = 41389. From the next method
	/// on, widths vary.
	/// </summary>
	public static string TH()
	{
		string text = czy[1990];
		if (text == null)
		{
			return czz(1990, 41389, 3);
		}
		return text;
	}

	/// <summary>
	/// Index 1991 at 41392, which is TH's 41389 + 3, and the first width larger than 3.
	/// </summary>
	public static string Th()
	{
		string text = czy[1991];
		if (text == null)
		{
			// Width 12 moves the next start to 41392 + 12 = 41404, the value TI passes. From here
			// no formula gives the start, only the running sum of earlier widths.
			return czz(1991, 41392, 12);
		}
		return text;
	}

	/// <summary>
	/// Index 1992 at 41404, width 6. Ti therefore starts at 41410.
	/// </summary>
	public static string TI()
	{
		string text = czy[1992];
		if (text == null)
		{
			return czz(1992, 41404, 6);
		}
		return text;
	}

	public static string Ti()
	{
		string text = czy[1993];
		if (text == null)
		{
			return czz(1993, 41410, 16);
		}
		return text;
	}

	public static string TJ()
	{
		string text = czy[1994];
		if (text == null)
		{
			return czz(1994, 41426, 7);
		}
		return text;
	}

	public static string Tj()
	{
		string text = czy[1995];
		if (text == null)
		{
			return czz(1995, 41433, 14);
		}
		return text;
	}

	public static string TK()
	{
		string text = czy[1996];
		if (text == null)
		{
			return czz(1996, 41447, 6);
		}
		return text;
	}

	public static string Tk()
	{
		string text = czy[1997];
		if (text == null)
		{
			return czz(1997, 41453, 12);
		}
		return text;
	}

	public static string TL()
	{
		string text = czy[1998];
		if (text == null)
		{
			return czz(1998, 41465, 5);
		}
		return text;
	}

	public static string Tl()
	{
		string text = czy[1999];
		if (text == null)
		{
			return czz(1999, 41470, 14);
		}
		return text;
	}

	/// <summary>
	/// Index 2000 at 41484, which is Tl's 41470 + 14. Its width 5 puts Tm at 41489.
	/// </summary>
	public static string TM()
	{
		string text = czy[2000];
		if (text == null)
		{
			return czz(2000, 41484, 5);
		}
		return text;
	}

	/// <summary>
	/// Index 2001 with width 28, among the largest here. The next start is 41489 + 28 = 41517,
	/// which TN uses.
	/// </summary>
	public static string Tm()
	{
		string text = czy[2001];
		if (text == null)
		{
			return czz(2001, 41489, 28);
		}
		return text;
	}

	/// <summary>
	/// Index 2002 at 41517. With width 14, Tn starts at 41531.
	/// </summary>
	public static string TN()
	{
		string text = czy[2002];
		if (text == null)
		{
			return czz(2002, 41517, 14);
		}
		return text;
	}

	public static string Tn()
	{
		string text = czy[2003];
		if (text == null)
		{
			return czz(2003, 41531, 6);
		}
		return text;
	}

	public static string TO()
	{
		string text = czy[2004];
		if (text == null)
		{
			return czz(2004, 41537, 13);
		}
		return text;
	}

	public static string To()
	{
		string text = czy[2005];
		if (text == null)
		{
			return czz(2005, 41550, 14);
		}
		return text;
	}

	public static string TP()
	{
		string text = czy[2006];
		if (text == null)
		{
			return czz(2006, 41564, 7);
		}
		return text;
	}

	public static string Tp()
	{
		string text = czy[2007];
		if (text == null)
		{
			return czz(2007, 41571, 16);
		}
		return text;
	}

	public static string TQ()
	{
		string text = czy[2008];
		if (text == null)
		{
			return czz(2008, 41587, 7);
		}
		return text;
	}

	public static string Tq()
	{
		string text = czy[2009];
		if (text == null)
		{
			return czz(2009, 41594, 18);
		}
		return text;
	}

	/// <summary>
	/// Index 2010 at 41612, which is Tq's 41594 + 18. Width 10 gives Tr's 41622.
	/// </summary>
	public static string TR()
	{
		string text = czy[2010];
		if (text == null)
		{
			return czz(2010, 41612, 10);
		}
		return text;
	}

	public static string Tr()
	{
		string text = czy[2011];
		if (text == null)
		{
			return czz(2011, 41622, 12);
		}
		return text;
	}

	public static string TS()
	{
		string text = czy[2012];
		if (text == null)
		{
			return czz(2012, 41634, 6);
		}
		return text;
	}

	public static string Ts()
	{
		string text = czy[2013];
		if (text == null)
		{
			return czz(2013, 41640, 10);
		}
		return text;
	}

	public static string TT()
	{
		string text = czy[2014];
		if (text == null)
		{
			return czz(2014, 41650, 7);
		}
		return text;
	}

	public static string Tt()
	{
		string text = czy[2015];
		if (text == null)
		{
			return czz(2015, 41657, 12);
		}
		return text;
	}

	public static string TU()
	{
		string text = czy[2016];
		if (text == null)
		{
			return czz(2016, 41669, 6);
		}
		return text;
	}

	public static string Tu()
	{
		string text = czy[2017];
		if (text == null)
		{
			return czz(2017, 41675, 8);
		}
		return text;
	}

	public static string TV()
	{
		string text = czy[2018];
		if (text == null)
		{
			return czz(2018, 41683, 10);
		}
		return text;
	}

	/// <summary>
	/// Index 2019 at 41693, width 5. TW therefore begins at 41698.
	/// </summary>
	public static string Tv()
	{
		string text = czy[2019];
		if (text == null)
		{
			return czz(2019, 41693, 5);
		}
		return text;
	}

	public static string TW()
	{
		string text = czy[2020];
		if (text == null)
		{
			return czz(2020, 41698, 12);
		}
		return text;
	}

	public static string Tw()
	{
		string text = czy[2021];
		if (text == null)
		{
			return czz(2021, 41710, 5);
		}
		return text;
	}

	public static string TX()
	{
		string text = czy[2022];
		if (text == null)
		{
			return czz(2022, 41715, 10);
		}
		return text;
	}

	public static string Tx()
	{
		string text = czy[2023];
		if (text == null)
		{
			return czz(2023, 41725, 11);
		}
		return text;
	}

	public static string TY()
	{
		string text = czy[2024];
		if (text == null)
		{
			return czz(2024, 41736, 10);
		}
		return text;
	}

	public static string Ty()
	{
		string text = czy[2025];
		if (text == null)
		{
			return czz(2025, 41746, 5);
		}
		return text;
	}

	public static string TZ()
	{
		string text = czy[2026];
		if (text == null)
		{
			return czz(2026, 41751, 16);
		}
		return text;
	}

	public static string Tz()
	{
		string text = czy[2027];
		if (text == null)
		{
			return czz(2027, 41767, 6);
		}
		return text;
	}

	/// <summary>
	/// Index 2028 at 41773, which is Tz's 41767 + 6. Width 18 leads to 41791 for ta.
	/// </summary>
	public static string tA()
	{
		string text = czy[2028];
		if (text == null)
		{
			return czz(2028, 41773, 18);
		}
		return text;
	}

	public static string ta()
	{
		string text = czy[2029];
		if (text == null)
		{
			return czz(2029, 41791, 9);
		}
		return text;
	}

	public static string tB()
	{
		string text = czy[2030];
		if (text == null)
		{
			return czz(2030, 41800, 12);
		}
		return text;
	}

	public static string tb()
	{
		string text = czy[2031];
		if (text == null)
		{
			return czz(2031, 41812, 6);
		}
		return text;
	}

	public static string tC()
	{
		string text = czy[2032];
		if (text == null)
		{
			return czz(2032, 41818, 14);
		}
		return text;
	}

	public static string tc()
	{
		string text = czy[2033];
		if (text == null)
		{
			return czz(2033, 41832, 6);
		}
		return text;
	}

	public static string tD()
	{
		string text = czy[2034];
		if (text == null)
		{
			return czz(2034, 41838, 18);
		}
		return text;
	}

	public static string td()
	{
		string text = czy[2035];
		if (text == null)
		{
			return czz(2035, 41856, 9);
		}
		return text;
	}

	public static string tE()
	{
		string text = czy[2036];
		if (text == null)
		{
			return czz(2036, 41865, 12);
		}
		return text;
	}

	public static string te()
	{
		string text = czy[2037];
		if (text == null)
		{
			return czz(2037, 41877, 5);
		}
		return text;
	}

	public static string tF()
	{
		string text = czy[2038];
		if (text == null)
		{
			return czz(2038, 41882, 14);
		}
		return text;
	}

	public static string tf()
	{
		string text = czy[2039];
		if (text == null)
		{
			return czz(2039, 41896, 6);
		}
		return text;
	}

	/// <summary>
	/// Index 2040 at 41902 with width 20. tg starts at 41922.
	/// </summary>
	public static string tG()
	{
		string text = czy[2040];
		if (text == null)
		{
			return czz(2040, 41902, 20);
		}
		return text;
	}

	public static string tg()
	{
		string text = czy[2041];
		if (text == null)
		{
			return czz(2041, 41922, 11);
		}
		return text;
	}

	public static string tH()
	{
		string text = czy[2042];
		if (text == null)
		{
			return czz(2042, 41933, 14);
		}
		return text;
	}

	public static string th()
	{
		string text = czy[2043];
		if (text == null)
		{
			return czz(2043, 41947, 7);
		}
		return text;
	}

	public static string tI()
	{
		string text = czy[2044];
		if (text == null)
		{
			return czz(2044, 41954, 18);
		}
		return text;
	}

	public static string ti()
	{
		string text = czy[2045];
		if (text == null)
		{
			return czz(2045, 41972, 11);
		}
		return text;
	}

	public static string tJ()
	{
		string text = czy[2046];
		if (text == null)
		{
			return czz(2046, 41983, 14);
		}
		return text;
	}

	public static string tj()
	{
		string text = czy[2047];
		if (text == null)
		{
			return czz(2047, 41997, 7);
		}
		return text;
	}

	/// <summary>
	/// Index 2048 at 42004, which is tj's 41997 + 7. Width 12 gives 42016.
	/// </summary>
	public static string tK()
	{
		string text = czy[2048];
		if (text == null)
		{
			return czz(2048, 42004, 12);
		}
		return text;
	}

	public static string tk()
	{
		string text = czy[2049];
		if (text == null)
		{
			return czz(2049, 42016, 6);
		}
		return text;
	}

	public static string tL()
	{
		string text = czy[2050];
		if (text == null)
		{
			return czz(2050, 42022, 16);
		}
		return text;
	}

	public static string tl()
	{
		string text = czy[2051];
		if (text == null)
		{
			return czz(2051, 42038, 6);
		}
		return text;
	}

	public static string tM()
	{
		string text = czy[2052];
		if (text == null)
		{
			return czz(2052, 42044, 10);
		}
		return text;
	}

	public static string tm()
	{
		string text = czy[2053];
		if (text == null)
		{
			return czz(2053, 42054, 7);
		}
		return text;
	}

	public static string tN()
	{
		string text = czy[2054];
		if (text == null)
		{
			return czz(2054, 42061, 18);
		}
		return text;
	}

	public static string tn()
	{
		string text = czy[2055];
		if (text == null)
		{
			return czz(2055, 42079, 7);
		}
		return text;
	}

	public static string tO()
	{
		string text = czy[2056];
		if (text == null)
		{
			return czz(2056, 42086, 20);
		}
		return text;
	}

	public static string to()
	{
		string text = czy[2057];
		if (text == null)
		{
			return czz(2057, 42106, 8);
		}
		return text;
	}

	/// <summary>
	/// Index 2058 at 42114, which is to's 42106 + 8. Width 16 puts tp at 42130.
	/// </summary>
	public static string tP()
	{
		string text = czy[2058];
		if (text == null)
		{
			return czz(2058, 42114, 16);
		}
		return text;
	}

	public static string tp()
	{
		string text = czy[2059];
		if (text == null)
		{
			return czz(2059, 42130, 7);
		}
		return text;
	}

	public static string tQ()
	{
		string text = czy[2060];
		if (text == null)
		{
			return czz(2060, 42137, 14);
		}
		return text;
	}

	public static string tq()
	{
		string text = czy[2061];
		if (text == null)
		{
			return czz(2061, 42151, 7);
		}
		return text;
	}

	public static string tR()
	{
		string text = czy[2062];
		if (text == null)
		{
			return czz(2062, 42158, 16);
		}
		return text;
	}

	public static string tr()
	{
		string text = czy[2063];
		if (text == null)
		{
			return czz(2063, 42174, 8);
		}
		return text;
	}

	public static string tS()
	{
		string text = czy[2064];
		if (text == null)
		{
			return czz(2064, 42182, 14);
		}
		return text;
	}

	public static string ts()
	{
		string text = czy[2065];
		if (text == null)
		{
			return czz(2065, 42196, 7);
		}
		return text;
	}

	public static string tT()
	{
		string text = czy[2066];
		if (text == null)
		{
			return czz(2066, 42203, 16);
		}
		return text;
	}

	public static string tt()
	{
		string text = czy[2067];
		if (text == null)
		{
			return czz(2067, 42219, 8);
		}
		return text;
	}

	/// <summary>
	/// Index 2068 at 42227, width 16, so tu begins at 42243.
	/// </summary>
	public static string tU()
	{
		string text = czy[2068];
		if (text == null)
		{
			return czz(2068, 42227, 16);
		}
		return text;
	}

	public static string tu()
	{
		string text = czy[2069];
		if (text == null)
		{
			return czz(2069, 42243, 8);
		}
		return text;
	}

	public static string tV()
	{
		string text = czy[2070];
		if (text == null)
		{
			return czz(2070, 42251, 16);
		}
		return text;
	}

	public static string tv()
	{
		string text = czy[2071];
		if (text == null)
		{
			return czz(2071, 42267, 7);
		}
		return text;
	}

	public static string tW()
	{
		string text = czy[2072];
		if (text == null)
		{
			return czz(2072, 42274, 12);
		}
		return text;
	}

	public static string tw()
	{
		string text = czy[2073];
		if (text == null)
		{
			return czz(2073, 42286, 6);
		}
		return text;
	}

	public static string tX()
	{
		string text = czy[2074];
		if (text == null)
		{
			return czz(2074, 42292, 12);
		}
		return text;
	}

	public static string tx()
	{
		string text = czy[2075];
		if (text == null)
		{
			return czz(2075, 42304, 7);
		}
		return text;
	}

	public static string tY()
	{
		string text = czy[2076];
		if (text == null)
		{
			return czz(2076, 42311, 14);
		}
		return text;
	}

	public static string ty()
	{
		string text = czy[2077];
		if (text == null)
		{
			return czz(2077, 42325, 7);
		}
		return text;
	}

	/// <summary>
	/// Index 2078 at 42332 with width 22. tz starts at 42354.
	/// </summary>
	public static string tZ()
	{
		string text = czy[2078];
		if (text == null)
		{
			return czz(2078, 42332, 22);
		}
		return text;
	}

	public static string tz()
	{
		string text = czy[2079];
		if (text == null)
		{
			return czz(2079, 42354, 10);
		}
		return text;
	}

	/// <summary>
	/// Index 2080 at 42364, which is tz's 42354 + 10. Width 14 gives Ua's 42378.
	/// </summary>
	public static string UA()
	{
		string text = czy[2080];
		if (text == null)
		{
			return czz(2080, 42364, 14);
		}
		return text;
	}

	public static string Ua()
	{
		string text = czy[2081];
		if (text == null)
		{
			return czz(2081, 42378, 7);
		}
		return text;
	}

	public static string UB()
	{
		string text = czy[2082];
		if (text == null)
		{
			return czz(2082, 42385, 20);
		}
		return text;
	}

	public static string Ub()
	{
		string text = czy[2083];
		if (text == null)
		{
			return czz(2083, 42405, 10);
		}
		return text;
	}

	public static string UC()
	{
		string text = czy[2084];
		if (text == null)
		{
			return czz(2084, 42415, 22);
		}
		return text;
	}

	public static string Uc()
	{
		string text = czy[2085];
		if (text == null)
		{
			return czz(2085, 42437, 10);
		}
		return text;
	}

	public static string UD()
	{
		string text = czy[2086];
		if (text == null)
		{
			return czz(2086, 42447, 16);
		}
		return text;
	}

	public static string Ud()
	{
		string text = czy[2087];
		if (text == null)
		{
			return czz(2087, 42463, 10);
		}
		return text;
	}

	/// <summary>
	/// Index 2088 at 42473 with width 24. Ue starts at 42497.
	/// </summary>
	public static string UE()
	{
		string text = czy[2088];
		if (text == null)
		{
			return czz(2088, 42473, 24);
		}
		return text;
	}

	public static string Ue()
	{
		string text = czy[2089];
		if (text == null)
		{
			return czz(2089, 42497, 12);
		}
		return text;
	}

	public static string UF()
	{
		string text = czy[2090];
		if (text == null)
		{
			return czz(2090, 42509, 12);
		}
		return text;
	}

	public static string Uf()
	{
		string text = czy[2091];
		if (text == null)
		{
			return czz(2091, 42521, 6);
		}
		return text;
	}

	public static string UG()
	{
		string text = czy[2092];
		if (text == null)
		{
			return czz(2092, 42527, 10);
		}
		return text;
	}

	public static string Ug()
	{
		string text = czy[2093];
		if (text == null)
		{
			return czz(2093, 42537, 9);
		}
		return text;
	}

	public static string UH()
	{
		string text = czy[2094];
		if (text == null)
		{
			return czz(2094, 42546, 14);
		}
		return text;
	}

	public static string Uh()
	{
		string text = czy[2095];
		if (text == null)
		{
			return czz(2095, 42560, 7);
		}
		return text;
	}

	public static string UI()
	{
		string text = czy[2096];
		if (text == null)
		{
			return czz(2096, 42567, 8);
		}
		return text;
	}

	/// <summary>
	/// Index 2097 at 42575 with width 4, one of only two width-4 slots. UJ starts at 42579.
	/// </summary>
	public static string Ui()
	{
		string text = czy[2097];
		if (text == null)
		{
			return czz(2097, 42575, 4);
		}
		return text;
	}

	public static string UJ()
	{
		string text = czy[2098];
		if (text == null)
		{
			return czz(2098, 42579, 8);
		}
		return text;
	}

	/// <summary>
	/// Index 2099 at 42587, which is UJ's 42579 + 8. Width 4 again gives 42591.
	/// </summary>
	public static string Uj()
	{
		string text = czy[2099];
		if (text == null)
		{
			return czz(2099, 42587, 4);
		}
		return text;
	}

	/// <summary>
	/// Index 2100 at 42591 with width 33, the widest span in this file. Uk starts at 42591 + 33 =
	/// 42624.
	/// </summary>
	public static string UK()
	{
		string text = czy[2100];
		if (text == null)
		{
			return czz(2100, 42591, 33);
		}
		return text;
	}

	/// <summary>
	/// Index 2101 at 42624, confirming that UK's wide span leaves no gap.
	/// </summary>
	public static string Uk()
	{
		string text = czy[2101];
		if (text == null)
		{
			return czz(2101, 42624, 12);
		}
		return text;
	}

	public static string UL()
	{
		string text = czy[2102];
		if (text == null)
		{
			return czz(2102, 42636, 6);
		}
		return text;
	}

	public static string Ul()
	{
		string text = czy[2103];
		if (text == null)
		{
			return czz(2103, 42642, 20);
		}
		return text;
	}

	/// <summary>
	/// Index 2104 at 42662, which is Ul's 42642 + 20. Width 27 gives Um's 42689.
	/// </summary>
	public static string UM()
	{
		string text = czy[2104];
		if (text == null)
		{
			return czz(2104, 42662, 27);
		}
		return text;
	}

	public static string Um()
	{
		string text = czy[2105];
		if (text == null)
		{
			return czz(2105, 42689, 11);
		}
		return text;
	}

	public static string UN()
	{
		string text = czy[2106];
		if (text == null)
		{
			return czz(2106, 42700, 16);
		}
		return text;
	}

	public static string Un()
	{
		string text = czy[2107];
		if (text == null)
		{
			return czz(2107, 42716, 9);
		}
		return text;
	}

	public static string UO()
	{
		string text = czy[2108];
		if (text == null)
		{
			return czz(2108, 42725, 14);
		}
		return text;
	}

	public static string Uo()
	{
		string text = czy[2109];
		if (text == null)
		{
			return czz(2109, 42739, 8);
		}
		return text;
	}

	public static string UP()
	{
		string text = czy[2110];
		if (text == null)
		{
			return czz(2110, 42747, 14);
		}
		return text;
	}

	public static string Up()
	{
		string text = czy[2111];
		if (text == null)
		{
			return czz(2111, 42761, 7);
		}
		return text;
	}

	/// <summary>
	/// Index 2112 at 42768, width 16. Uq starts at 42784.
	/// </summary>
	public static string UQ()
	{
		string text = czy[2112];
		if (text == null)
		{
			return czz(2112, 42768, 16);
		}
		return text;
	}

	public static string Uq()
	{
		string text = czy[2113];
		if (text == null)
		{
			return czz(2113, 42784, 8);
		}
		return text;
	}

	public static string UR()
	{
		string text = czy[2114];
		if (text == null)
		{
			return czz(2114, 42792, 18);
		}
		return text;
	}

	public static string Ur()
	{
		string text = czy[2115];
		if (text == null)
		{
			return czz(2115, 42810, 9);
		}
		return text;
	}

	public static string US()
	{
		string text = czy[2116];
		if (text == null)
		{
			return czz(2116, 42819, 18);
		}
		return text;
	}

	public static string Us()
	{
		string text = czy[2117];
		if (text == null)
		{
			return czz(2117, 42837, 11);
		}
		return text;
	}

	public static string UT()
	{
		string text = czy[2118];
		if (text == null)
		{
			return czz(2118, 42848, 16);
		}
		return text;
	}

	public static string Ut()
	{
		string text = czy[2119];
		if (text == null)
		{
			return czz(2119, 42864, 8);
		}
		return text;
	}

	/// <summary>
	/// Index 2120 at 42872 begins three width-13 spans in a row: 42872, 42885 and 42898.
	/// </summary>
	public static string UU()
	{
		string text = czy[2120];
		if (text == null)
		{
			return czz(2120, 42872, 13);
		}
		return text;
	}

	public static string Uu()
	{
		string text = czy[2121];
		if (text == null)
		{
			return czz(2121, 42885, 13);
		}
		return text;
	}

	public static string UV()
	{
		string text = czy[2122];
		if (text == null)
		{
			return czz(2122, 42898, 13);
		}
		return text;
	}

	public static string Uv()
	{
		string text = czy[2123];
		if (text == null)
		{
			return czz(2123, 42911, 12);
		}
		return text;
	}

	public static string UW()
	{
		string text = czy[2124];
		if (text == null)
		{
			return czz(2124, 42923, 11);
		}
		return text;
	}

	public static string Uw()
	{
		string text = czy[2125];
		if (text == null)
		{
			return czz(2125, 42934, 13);
		}
		return text;
	}

	public static string UX()
	{
		string text = czy[2126];
		if (text == null)
		{
			return czz(2126, 42947, 16);
		}
		return text;
	}

	public static string Ux()
	{
		string text = czy[2127];
		if (text == null)
		{
			return czz(2127, 42963, 13);
		}
		return text;
	}

	public static string UY()
	{
		string text = czy[2128];
		if (text == null)
		{
			return czz(2128, 42976, 13);
		}
		return text;
	}

	public static string Uy()
	{
		string text = czy[2129];
		if (text == null)
		{
			return czz(2129, 42989, 16);
		}
		return text;
	}

	public static string UZ()
	{
		string text = czy[2130];
		if (text == null)
		{
			return czz(2130, 43005, 11);
		}
		return text;
	}

	/// <summary>
	/// Index 2131 at 43016 with width 17. uA starts at 43033.
	/// </summary>
	public static string Uz()
	{
		string text = czy[2131];
		if (text == null)
		{
			return czz(2131, 43016, 17);
		}
		return text;
	}

	/// <summary>
	/// Index 2132 at 43033. Width 15 puts ua at 43048.
	/// </summary>
	public static string uA()
	{
		string text = czy[2132];
		if (text == null)
		{
			return czz(2132, 43033, 15);
		}
		return text;
	}

	public static string ua()
	{
		string text = czy[2133];
		if (text == null)
		{
			return czz(2133, 43048, 13);
		}
		return text;
	}

	public static string uB()
	{
		string text = czy[2134];
		if (text == null)
		{
			return czz(2134, 43061, 13);
		}
		return text;
	}

	public static string ub()
	{
		string text = czy[2135];
		if (text == null)
		{
			return czz(2135, 43074, 15);
		}
		return text;
	}

	public static string uC()
	{
		string text = czy[2136];
		if (text == null)
		{
			return czz(2136, 43089, 16);
		}
		return text;
	}

	public static string uc()
	{
		string text = czy[2137];
		if (text == null)
		{
			return czz(2137, 43105, 12);
		}
		return text;
	}

	public static string uD()
	{
		string text = czy[2138];
		if (text == null)
		{
			return czz(2138, 43117, 13);
		}
		return text;
	}

	public static string ud()
	{
		string text = czy[2139];
		if (text == null)
		{
			return czz(2139, 43130, 15);
		}
		return text;
	}

	/// <summary>
	/// Index 2140 at 43145, which is ud's 43130 + 15. Width 11 gives 43156.
	/// </summary>
	public static string uE()
	{
		string text = czy[2140];
		if (text == null)
		{
			return czz(2140, 43145, 11);
		}
		return text;
	}

	public static string ue()
	{
		string text = czy[2141];
		if (text == null)
		{
			return czz(2141, 43156, 12);
		}
		return text;
	}

	public static string uF()
	{
		string text = czy[2142];
		if (text == null)
		{
			return czz(2142, 43168, 14);
		}
		return text;
	}

	public static string uf()
	{
		string text = czy[2143];
		if (text == null)
		{
			return czz(2143, 43182, 11);
		}
		return text;
	}

	public static string uG()
	{
		string text = czy[2144];
		if (text == null)
		{
			return czz(2144, 43193, 14);
		}
		return text;
	}

	public static string ug()
	{
		string text = czy[2145];
		if (text == null)
		{
			return czz(2145, 43207, 15);
		}
		return text;
	}

	public static string uH()
	{
		string text = czy[2146];
		if (text == null)
		{
			return czz(2146, 43222, 15);
		}
		return text;
	}

	public static string uh()
	{
		string text = czy[2147];
		if (text == null)
		{
			return czz(2147, 43237, 13);
		}
		return text;
	}

	public static string uI()
	{
		string text = czy[2148];
		if (text == null)
		{
			return czz(2148, 43250, 16);
		}
		return text;
	}

	public static string ui()
	{
		string text = czy[2149];
		if (text == null)
		{
			return czz(2149, 43266, 17);
		}
		return text;
	}

	/// <summary>
	/// Index 2150 at 43283, which is ui's 43266 + 17. Width 13 leads to 43296.
	/// </summary>
	public static string uJ()
	{
		string text = czy[2150];
		if (text == null)
		{
			return czz(2150, 43283, 13);
		}
		return text;
	}

	public static string uj()
	{
		string text = czy[2151];
		if (text == null)
		{
			return czz(2151, 43296, 13);
		}
		return text;
	}

	public static string uK()
	{
		string text = czy[2152];
		if (text == null)
		{
			return czz(2152, 43309, 16);
		}
		return text;
	}

	public static string uk()
	{
		string text = czy[2153];
		if (text == null)
		{
			return czz(2153, 43325, 10);
		}
		return text;
	}

	public static string uL()
	{
		string text = czy[2154];
		if (text == null)
		{
			return czz(2154, 43335, 13);
		}
		return text;
	}

	public static string ul()
	{
		string text = czy[2155];
		if (text == null)
		{
			return czz(2155, 43348, 10);
		}
		return text;
	}

	public static string uM()
	{
		string text = czy[2156];
		if (text == null)
		{
			return czz(2156, 43358, 11);
		}
		return text;
	}

	public static string um()
	{
		string text = czy[2157];
		if (text == null)
		{
			return czz(2157, 43369, 14);
		}
		return text;
	}

	public static string uN()
	{
		string text = czy[2158];
		if (text == null)
		{
			return czz(2158, 43383, 14);
		}
		return text;
	}

	public static string un()
	{
		string text = czy[2159];
		if (text == null)
		{
			return czz(2159, 43397, 12);
		}
		return text;
	}

	/// <summary>
	/// Index 2160 at 43409, width 16, so uo starts at 43425.
	/// </summary>
	public static string uO()
	{
		string text = czy[2160];
		if (text == null)
		{
			return czz(2160, 43409, 16);
		}
		return text;
	}

	public static string uo()
	{
		string text = czy[2161];
		if (text == null)
		{
			return czz(2161, 43425, 12);
		}
		return text;
	}

	public static string uP()
	{
		string text = czy[2162];
		if (text == null)
		{
			return czz(2162, 43437, 17);
		}
		return text;
	}

	public static string up()
	{
		string text = czy[2163];
		if (text == null)
		{
			return czz(2163, 43454, 11);
		}
		return text;
	}

	public static string uQ()
	{
		string text = czy[2164];
		if (text == null)
		{
			return czz(2164, 43465, 12);
		}
		return text;
	}

	public static string uq()
	{
		string text = czy[2165];
		if (text == null)
		{
			return czz(2165, 43477, 12);
		}
		return text;
	}

	public static string uR()
	{
		string text = czy[2166];
		if (text == null)
		{
			return czz(2166, 43489, 10);
		}
		return text;
	}

	public static string ur()
	{
		string text = czy[2167];
		if (text == null)
		{
			return czz(2167, 43499, 12);
		}
		return text;
	}

	public static string uS()
	{
		string text = czy[2168];
		if (text == null)
		{
			return czz(2168, 43511, 14);
		}
		return text;
	}

	public static string us()
	{
		string text = czy[2169];
		if (text == null)
		{
			return czz(2169, 43525, 11);
		}
		return text;
	}

	/// <summary>
	/// Index 2170 at 43536, width 11. ut begins at 43547.
	/// </summary>
	public static string uT()
	{
		string text = czy[2170];
		if (text == null)
		{
			return czz(2170, 43536, 11);
		}
		return text;
	}

	public static string ut()
	{
		string text = czy[2171];
		if (text == null)
		{
			return czz(2171, 43547, 14);
		}
		return text;
	}

	public static string uU()
	{
		string text = czy[2172];
		if (text == null)
		{
			return czz(2172, 43561, 11);
		}
		return text;
	}

	public static string uu()
	{
		string text = czy[2173];
		if (text == null)
		{
			return czz(2173, 43572, 10);
		}
		return text;
	}

	public static string uV()
	{
		string text = czy[2174];
		if (text == null)
		{
			return czz(2174, 43582, 10);
		}
		return text;
	}

	public static string uv()
	{
		string text = czy[2175];
		if (text == null)
		{
			return czz(2175, 43592, 11);
		}
		return text;
	}

	public static string uW()
	{
		string text = czy[2176];
		if (text == null)
		{
			return czz(2176, 43603, 12);
		}
		return text;
	}

	public static string uw()
	{
		string text = czy[2177];
		if (text == null)
		{
			return czz(2177, 43615, 11);
		}
		return text;
	}

	/// <summary>
	/// Index 2178 at 43626, which is uw's 43615 + 11. Width 10 gives ux's 43636.
	/// </summary>
	public static string uX()
	{
		string text = czy[2178];
		if (text == null)
		{
			return czz(2178, 43626, 10);
		}
		return text;
	}

	/// <summary>
	/// Index 2179 is the last slot in this part of the class. czy must accept indices up to here,
	/// or this method throws on its first line.
	/// </summary>
	public static string ux()
	{
		string text = czy[2179];
		if (text == null)
		{
			// Its span ends at 43636 + 12 = 43648. Across 355 slots the widths add up to 43648 −
			// 40896 = 2752 positions.
			return czz(2179, 43636, 12);
		}
		// A non-null slot returns here directly, as in every other method of this part.
		return text;
	}
}
