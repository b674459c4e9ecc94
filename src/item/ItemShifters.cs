using System;
using System.Collections;

using jalbenex.game;


namespace jalbenex.item
{
	/// <summary>
	/// ItemShifter の概要の説明です。
	/// </summary>
	public sealed class ItemShifter
	{
		public ShifterType _type;
		public int _value_min;
		public int _value_max;

		public ItemShifter()
		{
		}

		// ステータス値に影響するシフターかどうか
		public static bool affects_status(ShifterType st)
		{
			// Only the primary stat shifters count as affecting status.
			switch (st) {
				case ShifterType.st_str:
				case ShifterType.st_dex:
				case ShifterType.st_sta:
				case ShifterType.st_int:
				case ShifterType.st_ast:
					return true;
				default:
					return false;
			}
		}

		// 補正値 (+) のシフターかどうか
		public static bool is_revision(ShifterType st)
		{
			switch (st) {
				case ShifterType.st_def_r:
				case ShifterType.st_acc_r:
				case ShifterType.st_att_r:
				case ShifterType.st_ddg_r:
					return true;
				default:
					return false;
			}
		}

		public enum ShifterType
		{
			/// <summary>
			/// Names become lookup keys after the "st_" prefix is removed, so renaming a member
			/// changes which XML type string it matches.
			/// </summary>
			st_acc = 101,  // 命中力				15
			st_att = 201,  // 攻撃力　			15
			st_mag = 301,  // 魔力攻撃 			15
			st_cri = 401,  // クリ力				15
			st_ddg = 501,  // 回避力				15
			st_def = 601,  // 防御力				15
			st_asp = 701,  // 詠唱速度				15
			st_msp = 901,  // 移動速度				15
			st_str = 1001, // Strength		4		20
			st_dex = 1101, // Dexterity		4		20
			st_sta = 1201, // Stamina		4		20
			st_int = 1301, // Intelligence	4		20
			st_ast = 1401, // Defense Aptitude 3		20
			st_afm = 1501, // Avoidance		3               20
			st_vsf = 2001,  // 火属性攻撃	15
			st_vsw = 2101,  // 水属性攻撃	15
			st_vsl = 2201,  // 光属性攻撃	15
			st_vsp = 2301,  // 闇属性攻撃	15
			st_vsa = 2401,  // 真属性攻撃	15
			st_adf	   = 2501,     // 火属性耐性値		20
			st_adw	   = 2601,     // 水属性耐性値		20
			st_adl	   = 2701,     // 光属性耐性値		20
			st_adp	   = 2801,     // 闇属性耐性値		20
			st_mhp = 3001, // MHP			4		20
			st_mmp = 3101, // MMP			4		20
			st_wgt_p = 3201,// 荷量 %		4/2		10
			st_mhp_p = 3301,// 最大HP %		40		2
			st_mmp_p = 3401,// 最大MP %		40		2
			st_wgt = 3501, // 荷量			2		15
			st_wgd = 3601, // 防御頻度		1
			st_dur = 4201, // 耐久力		2		20
			st_hpr = 4301, // HP再生			34
			st_mpr = 4401, // MP再生			34
			st_def_r = 4501, // 防御力 +		2		30
			st_acc_r = 4601, // 命中力 +		2		30
			st_att_r = 4701, // 攻撃力 +		2		30
			st_ddg_r = 4801, // 回避力 +		2		30
			st_pc1 = 5506, // プリ1			5
			st_pc2 = 5507, // プリ2			5
			st_pc3 = 5508, // プリ3			5
			st_pc4 = 5509, // プリ4			5
			st_pc5 = 5510, // プリ5			5
			st_ps1 = 5516, // プリ短縮1		6
			st_ps2 = 5517, // プリ短縮2		6
			st_ps3 = 5518, // プリ短縮3		6
			st_ps4 = 5519, // プリ短縮4		6
			st_ps5 = 5520, // プリ短縮5		6
			st_vc1 = 5526, // プリ1			3
			st_vc2 = 5527, // プリ2			3
			st_vc3 = 5528, // プリ3			3
			st_vc4 = 5529, // プリ4			3
			st_vc5 = 5530, // プリ5			3
			st_vs1 = 5536, // プリ短縮1		6
			st_vs2 = 5537, // プリ短縮2		6
			st_vs3 = 5538, // プリ短縮3		6
			st_vs4 = 5539, // プリ短縮4		6
			st_vs5 = 5540, // プリ短縮5		6
			st_mc1 = 5546, // 魔法1			5
			st_mc2 = 5547, // 魔法2			5
			st_mc3 = 5548, // 魔法3			5
			st_mc4 = 5549, // 魔法4			5
			st_mc5 = 5550, // 魔法5			5
			st_ms1 = 5556, // 魔法短縮1		6
			st_ms2 = 5557, // 魔法短縮2		6
			st_ms3 = 5558, // 魔法短縮3		6
			st_ms4 = 5559, // 魔法短縮4		6
			st_ms5 = 5560, // 魔法短縮5		6
			st_wc1 = 5566, // 詠唱1			5
			st_wc2 = 5567, // 詠唱2			5
			st_wc3 = 5568, // 詠唱3			5
			st_wc4 = 5569, // 詠唱4			5
			st_wc5 = 5570, // 詠唱5			5
			st_bs1 = 5581, // ブースト1		10
			st_bs2 = 5582, // ブースト2		10
			st_bs3 = 5583, // ブースト3		10
			st_bs4 = 5584, // ブースト4		10
			st_bs5 = 5585, // ブースト5		10
			st_cs1 = 5586, // 持続1			7
			st_cs2 = 5587,  // 持続2			7
			st_cs3 = 5588,  // 持続3			7
			st_cs4 = 5589,  // 持続4			7
			st_cs5 = 5590,  // 持続5			7
			st_as1 = 5596, // 持続短縮1		9
			st_as2 = 5597, // 持続短縮2		9
			st_as3 = 5598, // 持続短縮3		9
			st_as4 = 5599, // 持続短縮4		9
			st_as5 = 5600, // 持続短縮5		9
			st_hgd = 6301, // HP再生阻止頻度	1
			st_hft = 6401,     // 敵の被命中頻度 攻撃を受けた時に回避する頻度
			st_vmt = 6501,
			st_mmt = 6601,
			st_emt = 6701,
			st_ahp = 6801,
			st_amp = 6901,
			st_cdm = 7001,
			st_adm = 7101,
			st_acc_p = 8101,   // 命中率		4
			st_att_p = 8201,   // 攻撃率		4
			st_mag_p = 8301,   // 魔法率		4
			st_ddg_p = 8401,   // 回避率		4
			st_def_p = 8501,   // 防御率		4
			st_dmt   = 8601,   // 直接吸収頻度
		}
	}

	public sealed class ItemShifters
	{
		private static ItemShifters _instance = new ItemShifters();

		private Hashtable _shifters;

		public static ItemShifters instance {
			get {
				return _instance;
			}
		}
		public Hashtable shifters {
			get {
				return _shifters;
			}
		}

		private ItemShifters()
		{
			Type type_ist = Type.GetType("jalbenex.item.ItemShifter");
			type_ist = type_ist.GetNestedType("ShifterType");
			Array shifters_values = Enum.GetValues(type_ist);

			_shifters = new Hashtable();
			// "st_acc_p" becomes "acc%" and "st_def_r" becomes "def+"; only five-character
			// remainders are rewritten, so "wgt_p" turns into "wgt%" and "mhp_p" into "mhp%".
			foreach (ItemShifter.ShifterType ist in shifters_values) {
				string name = Enum.GetName(type_ist, ist);
				name = name.Remove(0, 3);
				if (name.Length == 5) {
					if (name.EndsWith("_p")) {
						name = name.Substring(0, 3) + "%";
					}
					else if (name.EndsWith("_r")) {
						name = name.Substring(0, 3) + "+";
					}
				}
				_shifters[name] = ist;
			}
		}

		// 設定名から ShifterType への変換
		public ItemShifter.ShifterType from_name(string name)
		{
			// An unknown name yields null, and unboxing it throws.
			return (ItemShifter.ShifterType)_shifters[name];
		}
	}
}
