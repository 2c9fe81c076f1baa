/*
 * Loads gettext MO translations for a culture from Unity Resources into an NGettext Catalog, then
 * rewrites each entry's first translated string through a fixed English-to-Chinese lookup table.
 * Load drives the work: FindTranslationFile tries three resource paths built by GetFileName, and
 * the bytes of the first TextAsset found go to the MoFileParser. The parsed translations and
 * Plural-Forms header are then copied into the catalog. The plural rule generator is shared state:
 * when it can parse rule text it is first given the file's header, and only afterwards is
 * CreateRule called. replace_str is static, can be called on its own, and returns unmatched text
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NGettext;
using NGettext.Loaders;
using NGettext.Plural;
using UnityEngine;

namespace GameLibrary.Core.UI.Localization.NGettext.Loaders
{
	/// <summary>
	/// ILoader implementation whose domain, locale directory, generator and parser are fixed at
	/// construction; Load can be called for any catalog and takes the culture from that catalog.
	/// </summary>
	public class MoLoader : ILoader
	{
		/// <summary>
		/// Fixed middle folder of every candidate path, following the gettext layout of directory,
		/// locale, LC_MESSAGES, then domain plus extension.
		/// </summary>
		private const string LC_MESSAGES = "LC_MESSAGES";
		private const string MO_FILE_EXT = ".mo";

		/// <summary>
		/// Base name of the MO file without extension; GetFileName appends MO_FILE_EXT to it.
		/// </summary>
		private readonly string m_domain;
		/// <summary>
		/// Root folder under which locale folders are looked up; it is used as a Resources path,
		/// not a file-system path.
		/// </summary>
		private readonly string m_localeDir;

		/// <summary>
		/// All four arguments are required, so every instance has a usable domain, directory,
		/// generator and parser before Load can run.
		/// </summary>
		public MoLoader(string _domain, string _localeDir, IPluralRuleGenerator _pluralRuleGenerator, MoFileParser _parser)
		{
			if (_domain == null) {
				// The message text is passed as the paramName argument, so it appears as ParamName
				// on the thrown exception.
				throw new ArgumentNullException("[MoLoader] - Constructor : domain");
			}

			if (_localeDir == null) {
				throw new ArgumentNullException("[MoLoader] - Constructor : localeDir");
			}

			if (_pluralRuleGenerator == null) {
				throw new ArgumentNullException("[MoLoader] - Constructor : pluralRuleGenerator");
			}

			if (_parser == null) {
				throw new ArgumentNullException("[MoLoader] - Constructor : parser");
			}

			m_domain = _domain;
			m_localeDir = _localeDir;

			PluralRuleGenerator = _pluralRuleGenerator;
			Parser = _parser;
		}

		/// <summary>
		/// Each shorter overload supplies a DefaultPluralRuleGenerator or a new MoFileParser for
		/// whatever it omits, then runs through the null checks of the primary constructor.
		/// </summary>
		public MoLoader(string _domain, string _localeDir, IPluralRuleGenerator _pluralRuleGenerator) : this (_domain, _localeDir, _pluralRuleGenerator, new MoFileParser())
		{
		}

		public MoLoader(string _domain, string _localeDir, MoFileParser _parser) : this (_domain, _localeDir, new DefaultPluralRuleGenerator(), _parser)
		{
		}

		public MoLoader(string _domain, string _localeDir) : this (_domain, _localeDir, new DefaultPluralRuleGenerator(), new MoFileParser())
		{
		}

		/// <summary>
		/// Set only by the constructor. Load passes it each file's Plural-Forms header when it
		/// implements IPluralRuleTextParser, so a generator shared between loaders receives those
		/// headers in turn.
		/// </summary>
		public IPluralRuleGenerator PluralRuleGenerator {
			get;
			private set;
		}

		/// <summary>
		/// Set only by the constructor; Load calls Parse once per call, with a stream over the
		/// resource bytes.
		/// </summary>
		public MoFileParser Parser {
			get;
			private set;
		}

		/// <summary>
		/// Fills the given catalog for its CultureInfo. It throws when no candidate resource
		/// exists, so a missing language fails loudly instead of leaving an empty catalog. Entries
		/// are added to the catalog's existing Translations rather than replacing them.
		/// </summary>
		public void Load(Catalog _catalog)
		{
			// The lookup uses the catalog's culture, so one loader serves different languages
			// depending on the catalog passed in.
			TextAsset _textAsset = FindTranslationFile(_catalog.CultureInfo, m_domain, m_localeDir);
			if (_textAsset == null) {
				// The message names only the locale directory, not the culture or domain that was
				// tried.
				throw new Exception(string.Format("[MoLoader] - Load: Can not find MO file name in locale directory \"{0}\".", m_localeDir));
			}

			// The TextAsset's raw bytes are wrapped in a MemoryStream because the parser reads a
			// Stream; the using block disposes it once parsing and copying finish.
			using (var _memoryStream = new System.IO.MemoryStream(_textAsset.bytes)) {
				MoFile _moFile = Parser.Parse(_memoryStream);

				foreach (KeyValuePair<string, string[]> _translation in _moFile.Translations) {
					// Only index 0, the singular translation, goes through replace_str; further
					// plural forms are copied unchanged. The array is modified in place, and that
					// same array is then stored in the catalog. An entry with an empty array would
					// throw IndexOutOfRangeException here.
					_translation.Value[0] = replace_str(_translation.Value[0]);
					_catalog.Translations.Add(_translation.Key, _translation.Value);
				}

				// The header is optional; without it the generator receives only the culture
				// through CreateRule.
				if (_moFile.Headers.ContainsKey("Plural-Forms")) {
					// Only generators that also implement IPluralRuleTextParser can take the
					// header text; for any other generator the header is skipped without error.
					var parser = PluralRuleGenerator as IPluralRuleTextParser;
					if (parser != null) {
						parser.SetPluralRuleText(_moFile.Headers["Plural-Forms"]);
					}
				}

				// This must run after SetPluralRuleText so the header just supplied is available
				// when the rule for this catalog is built.
				_catalog.PluralRule = PluralRuleGenerator.CreateRule(_catalog.CultureInfo);
			}
		}

		/// <summary>
		/// Returns the first TextAsset that Resources.Load finds among three candidate paths, or
		/// null when none exists. For culture zh-CN, domain messages and directory Locale, the
		/// candidates are Locale/zh_CN/LC_MESSAGES/messages.mo, then
		/// Locale/zh-CN/LC_MESSAGES/messages.mo, then Locale/zh/LC_MESSAGES/messages.mo.
		/// </summary>
		protected TextAsset FindTranslationFile(CultureInfo _cultureInfo, string _domain, string _localeDir)
		{
			// The order sets priority: the underscore form of the full name, then the hyphenated
			// .NET name, then the bare language code as a fallback shared by all regions. For a
			// culture without a hyphen, such as fr, all three candidates are the same path.
			var _fileNames = new string[] {
				GetFileName(_localeDir, _domain, _cultureInfo.Name.Replace('-', '_')),
				GetFileName(_localeDir, _domain, _cultureInfo.Name),
				GetFileName(_localeDir, _domain, _cultureInfo.TwoLetterISOLanguageName)
			};

			foreach (string _file in _fileNames) {
				// This uses the Type overload of Resources.Load; a missing asset yields null, and
				// the loop moves on to the next candidate.
				var _textAsset = (TextAsset)Resources.Load(_file, typeof(TextAsset));
				if (_textAsset != null) {
					return _textAsset;
				}
			}

			// Null makes Load throw; no culture-independent fallback is tried.
			return null;
		}

		/// <summary>
		/// Virtual so a subclass can choose another layout; FindTranslationFile calls it once per
		/// candidate.
		/// </summary>
		protected virtual string GetFileName(string _localeDir, string _domain, string _locale)
		{
			// Path.Combine uses the platform separator, which is a backslash on Windows, while
			// Resources paths use forward slashes, so backslashes are replaced afterward. The
			// result keeps the .mo extension.
			return Path.Combine(_localeDir, Path.Combine(_locale, Path.Combine(LC_MESSAGES, _domain + MO_FILE_EXT))).Replace("\\", "/");
		}

		/// <summary>
		/// Maps an exact English UI string to a fixed Chinese string and returns any other input
		/// unchanged. Comparisons run top to bottom, and the first match returns.
		/// string.Equals(string) is ordinal and case-sensitive, so Start or START with a trailing
		/// space does not match START. A null input throws NullReferenceException at the first
		/// comparison.
		/// </summary>
		public static string replace_str(string src_txt)
		{
			if (src_txt.Equals("M")) {
				return "中";
			} else if (src_txt.Equals("LOOPING AIRPORT")) {
				return "循环机场";
			} else if (src_txt.Equals("INFINITE SPEED")) {
				return "无限速度";
			} else if (src_txt.Equals("AUDIO")) {
				return "伴音";
			} else if (src_txt.Equals("LIMITED OFFER!")) {
				return "限量优惠！";
			} else if (src_txt.Equals("THIS GAME IS UNDER DEVELOPMENT AND MAY CONTENT ISSUES")) {
				return "加载游戏中...";
			} else if (src_txt.Equals("<size=120%><color=#FF0C41FF>BETA</color></size>\n<size=60%>VERSION</size>")) {
				return "<size=120%><color=#FF0C41FF>公测</color></size>\n<size=60%>版本</size>";
			} else if (src_txt.Equals("FULL")) {
				return "充分";
			} else if (src_txt.Equals("BRAKES")) {
				return "刹车";
			} else if (src_txt.Equals("BRONZE")) {
				return "青铜";
			} else if (src_txt.Equals("STARTER PACK")) {
				return "新手包";
			} else if (src_txt.Equals("REAL VALUE {0}")) {
				return "真实的价值{0}";
			} else if (src_txt.Equals("INFO")) {
				return "信息";
			} else if (src_txt.Equals("OPEN ALL")) {
				return "打开全部";
			} else if (src_txt.Equals("CAR BLUEPRINTS ALLOW YOU TO OBTAIN NEW CARS AND UPGRADE THEM")) {
				return "汽车蓝图允许您获得新车并升级它们";
			} else if (src_txt.Equals("CASH AND GOLD ALLOW YOU TO UPGRADE CARS AND INMEDIATELLY OPEN CRATES.")) {
				return "现金和黄金允许您升级汽车并立即开启。";
			} else if (src_txt.Equals("UPGRADE POINTS ARE NECESSARY TO UPGRADE AND IMPROVE YOUR CAR STATS (POWER, CONTROL AND BRAKES).")) {
				return "升级点是必要的，以升级和改善您的汽车状况（动力，控制和制动）。";
			} else if (src_txt.Equals("CAR BLUEPRINT")) {
				return "汽车蓝图";
			} else if (src_txt.Equals("PAUSE ")) {
				return "暂停";
			} else if (src_txt.Equals("CHECKPOINT 1 - LOOPING AIRPORT")) {
				return "关卡1  - 循环机场";
			} else if (src_txt.Equals("CHECKPOINT 2 - LOOPING AIRPORT")) {
				return "关卡2  - 循环机场";
			} else if (src_txt.Equals("CHECKPOINT 3 - LOOPING AIRPORT")) {
				return "关卡3  - 循环机场";
			} else if (src_txt.Equals("SPRINT 1 - LOOPING AIRPORT")) {
				return "短跑1  - 循环机场";
			} else if (src_txt.Equals("SPRINT 2 - LOOPING AIRPORT")) {
				return "短跑2  - 循环机场";
			} else if (src_txt.Equals("SPRINT 3 - LOOPING AIRPORT")) {
				return "短跑3  - 循环机场";
			} else if (src_txt.Equals("CHECKPOINT 1 - LOS SALTOS CITY")) {
				return "关卡1  - 洛杉矶盐城";
			} else if (src_txt.Equals("CHECKPOINT 2 - LOS SALTOS CITY")) {
				return "关卡2  - 洛杉矶盐城";
			} else if (src_txt.Equals("CHECKPOINT 3 - LOS SALTOS CITY")) {
				return "关卡3  - 洛杉矶盐城";
			} else if (src_txt.Equals("CHECKPOINT 4 - LOS SALTOS CITY")) {
				return "关卡4  - 洛杉矶盐城";
			} else if (src_txt.Equals("SPRINT 1 - LOS SALTOS CITY")) {
				return "短跑1 - 洛杉矶盐城";
			} else if (src_txt.Equals("SPRINT 2 - LOS SALTOS CITY")) {
				return "短跑2 - 洛杉矶盐城";
			} else if (src_txt.Equals("SPRINT 3 - LOS SALTOS CITY")) {
				return "短跑3 - 洛杉矶盐城";
			} else if (src_txt.Equals("SPRINT 4 - LOS SALTOS CITY")) {
				return "短跑4 - 洛杉矶盐城";
			} else if (src_txt.Equals("CHECKPOINT 1 - OFFROAD HILLS")) {
				return "关卡1  - 越野山";
			} else if (src_txt.Equals("CHECKPOINT 2 - OFFROAD HILLS")) {
				return "关卡2  - 越野山";
			} else if (src_txt.Equals("CHECKPOINT 3 - OFFROAD HILLS")) {
				return "关卡3  - 越野山";
			} else if (src_txt.Equals("SPRINT 1 - OFFROAD HILLS")) {
				return "短跑1 - 越野山";
			} else if (src_txt.Equals("SPRINT 2 - OFFROAD HILLS")) {
				return "短跑2 - 越野山";
			} else if (src_txt.Equals("SPRINT 3 - OFFROAD HILLS")) {
				return "短跑3 - 越野山";
			} else if (src_txt.Equals("CHECKPOINT")) {
				return "关卡";
			} else if (src_txt.Equals("LOS SALTOS CITY")) {
				return "洛杉矶盐城";
			} else if (src_txt.Equals("ASPHALT & SKYSCRAPERS")) {
				return "沥青&摩天大楼";
			} else if (src_txt.Equals("DOUBLE REWARD!")) {
				return "双倍奖励！";
			} else if (src_txt.Equals("CLAIM")) {
				return "领取";
			} else if (src_txt.Equals("OWNED")) {
				return "拥有";
			} else if (src_txt.Equals("CLASSIC")) {
				return "经典";
			} else if (src_txt.Equals("TIME IS PASSING BY, BUT NOT FOR THEM! TAKE A TOUR IN THESE POWERFUL BEAUTIES COME FROM THE BEST YEARS OF AUTOMOTION!")) {
				return "时间流逝，但不是为了他们！ 进行一次最好的汽车年代的美丽之旅吧！";
			} else if (src_txt.Equals("ELECTRIC")) {
				return "电动";
			} else if (src_txt.Equals("ELECTRIC CARS CAME FROM THE FUTURE TO STAY! SILENT BUT FAST, DRIVING THEM IS A DELIGHT. SAY GOODBYE TO PISTONS!")) {
				return "电动汽车是来自未来的产物！ 虽然寂静无声，但驾驶他们是一件愉快的事。 对活塞说再见吧！";
			} else if (src_txt.Equals("HYPERCAR")) {
				return "迪亚波罗";
			} else if (src_txt.Equals("HYPERCARS ARE THE FASTEST CARS ON EARTH. YOU NEED TO DRIVE THEM TO KNOW HOW IT FEELS!")) {
				return "地球上最快的汽车。 你需要驱动他们知道它如何感觉！";
			} else if (src_txt.Equals("LIGHTWEIGHT")) {
				return "轻量级";
			} else if (src_txt.Equals("LIGHTWEIGHT CARS ARE PERFECT FOR A QUICK TOUR. THEY ARE LIGHT, QUICK AND THE BEST OF ALL: INEXPENSIVE!")) {
				return "轻量级汽车非常适合快速游览。 它们很轻，很快，而且最好：非常好！";
			} else if (src_txt.Equals("OFFROAD")) {
				return "越野";
			} else if (src_txt.Equals("OFF-ROAD CARS MIGHT NOT BE AS FAST, BUT THEY CERTAINLY GRIP IN ANY SURFACE. SOME OF THEM CAN EVEN CLIMB STEPS!")) {
				return "越野汽车可能不会那么快，但它们可以在任何表面驰行。它们中的一些甚至可以爬升！";
			} else if (src_txt.Equals("SPORT")) {
				return "运动";
			} else if (src_txt.Equals("WITH THESE SPORTS CARS THINGS START GETTING SERIOUS. FEEL THE POWER OF THESE BEASTS OF THE ASPHALT!")) {
				return "随着这些运动车开始变得严重。 感受这些沥青的力量！";
			} else if (src_txt.Equals("COINS")) {
				return "硬币";
			} else if (src_txt.Equals("CASH")) {
				return "现金";
			} else if (src_txt.Equals("CONTINUE")) {
				return "继续";
			} else if (src_txt.ToLower().Equals("CONTROL".ToLower())) {
				return "控制";
			} else if (src_txt.Equals("CRATES OPENING")) {
				return "打开的箱子";
			} else if (src_txt.Equals("PAINT")) {
				return "涂料";
			} else if (src_txt.Equals("{0}%")) {
				return "{0}%";
			} else if (src_txt.Equals("START")) {
				return "开始";
			} else if (src_txt.Equals("EXIT")) {
				return "退出";
			} else if (src_txt.Equals("GO TO FREE ROAM")) {
				return "去免费漫游";
			} else if (src_txt.Equals("PARTICIPATION")) {
				return "参与";
			} else if (src_txt.Equals("FREE GOLD!")) {
				return "获取金币！";
			} else if (src_txt.Equals("CLAIM  ")) {
				return "打开 ";
			} else if (src_txt.Equals("CLAIM REWARDS")) {
				return "索赔奖励";
			} else if (src_txt.Equals("X2")) {
				return "X2";
			} else if (src_txt.Equals("EMPTY")) {
				return "空";
			} else if (src_txt.Equals("LOCKED")) {
				return "已锁定";
			} else if (src_txt.Equals("EXPLORE THE ENVIRONMENT AND FIND REWARDS!")) {
				return "探索环境并获得奖励！";
			} else if (src_txt.Equals("INVENTORY")) {
				return "库存";
			} else if (src_txt.Equals("NORMAL REWARD")) {
				return "正常奖励";
			} else if (src_txt.Equals("SKIP TIME")) {
				return "跳过时间";
			} else if (src_txt.Equals("SKIP {0}")) {
				return "跳过{0}";
			} else if (src_txt.Equals("FREE ROAM")) {
				return "开始游戏";
			} else if (src_txt.Equals("UNLOCK")) {
				return "解锁";
			} else if (src_txt.Equals("CRATES")) {
				return "箱子";
			} else if (src_txt.Equals("GARAGE")) {
				return "车库";
			} else if (src_txt.Equals("MEDAL")) {
				return "勋章";
			} else if (src_txt.Equals("GO!")) {
				return "开始！";
			} else if (src_txt.Equals("GOLD")) {
				return "金币";
			} else if (src_txt.Equals("GO TO CRATES")) {
				return "转到箱子";
			} else if (src_txt.Equals("GO TO THE STORE")) {
				return "转到库存";
			} else if (src_txt.Equals("GO TO ZONES")) {
				return "去区域";
			} else if (src_txt.Equals("GO TO THE GARAGE, CHANGE YOUR CAR OR UPGRADE IT")) {
				return "去车库，改变你的车或升级它";
			} else if (src_txt.Equals("HOME")) {
				return "主页";
			} else if (src_txt.Equals("CRATES INVENTORY")) {
				return "库存箱";
			} else if (src_txt.Equals("OPEN CHESTS AND OBTAIN REWARDS")) {
				return "开放审查和获得奖励";
			} else if (src_txt.Equals("KM/H")) {
				return "千米/小时";
			} else if (src_txt.Equals("LANGUAGE")) {
				return "语言";
			} else if (src_txt.Equals("LAST CHANCE")) {
				return "最后的机会";
			} else if (src_txt.Equals("LEVEL")) {
				return "等级";
			} else if (src_txt.Equals("LOADING…")) {
				return "加载中…";
			} else if (src_txt.Equals("THIS APP USES DEVICE IDENTIFIERS TO ANALIZE TRAFFIC AND SHOW CUSTOM CONTENT AND ADS. THESE IDENTIFIERS MIGHT BE SHARED WITH OUR ADVERTISING AND ANALYSIS PARTNERS. BY CONTINUING TO PLAY YOU ARE AGREEING TO THIS. READ MORE...")) {
				return "此应用程序使用设备标识符来分析流量并显示自定义内容和广告。 这些身份识别人员可能会与我们的广告和分析合作伙伴共享。 继续玩，你同意这一点。 阅读更多...";
			} else if (src_txt.Equals("FIND ATTRACTIVE PRIZES HIDDEN IN CRATES")) {
				return "发现有吸引力的奖品隐藏在箱子中";
			} else if (src_txt.Equals("UPGRADING YOUR CAR WILL LET YOU GO FASTER")) {
				return "升级你的车将让你更快";
			} else if (src_txt.Equals("EXPLORING HAS A REWARD…")) {
				return "探索有回报…";
			} else if (src_txt.Equals("SOME PUZZLES ARE A REAL CHALLENGE")) {
				return "一些拼图是一个真正的挑战";
			} else if (src_txt.Equals("SOME CARS ARE BETTER FOR OFFROAD TRACKS")) {
				return "有些汽车比较好的东西更适合";
			} else if (src_txt.Equals("SOME CARS ARE DESIGNED FOR RACING AND OTHERS FOR PASS OVER OBSTACLES")) {
				return "一些汽车是为赛车和其他人设计的，用于通过障碍物";
			} else if (src_txt.Equals("PLAY CHALLENGES AND WIN AMAZING REWARDS!")) {
				return "发挥挑战并赢得惊人的奖励！";
			} else if (src_txt.Equals("COLLECT BLUEPRINTS TO UNLOCK NEW CARS")) {
				return "收集蓝图以解锁新车";
			} else if (src_txt.Equals("MAX LEVEL")) {
				return "最大等级";
			} else if (src_txt.Equals("REWARD")) {
				return "奖励";
			} else if (src_txt.Equals("MISSING REQUISITES")) {
				return "缺少必需品";
			} else if (src_txt.Equals("MPH")) {
				return "英里";
			} else if (src_txt.Equals("YOU ARE NOT CONNECTED TO INTERNET. PLEASE TRY AGAIN")) {
				return "你没有连接到互联网。 请再试一次";
			} else if (src_txt.Equals("CONNECTION ERROR")) {
				return "连接错误";
			} else if (src_txt.Equals("NEW RECORD!")) {
				return "新纪录！";
			} else if (src_txt.Equals("YOU CAN FIND MORE INSIDE SOME CRATES")) {
				return "您可以在某些内容中找到更多内容";
			} else if (src_txt.Equals("NOT ENOUGH BLUEPRINTS")) {
				return "没有足够的蓝色";
			} else if (src_txt.Equals("NOT ENOUGH GOLD")) {
				return "没有足够的金币";
			} else if (src_txt.Equals("NOT ENOUGH COINS")) {
				return "没有足够的硬币";
			} else if (src_txt.Equals("TO UPGRADE LEVEL YOU HAVE TO COLLECT ALL THE UPGRADE POINTS FIRST")) {
				return "要升级的话，您必须首先收集所有升级点";
			} else if (src_txt.Equals("NOT ENOUGH UPGRADE POINTS")) {
				return "没有足够的升级点";
			} else if (src_txt.Equals("PLEASE TRY LATER")) {
				return "请稍后再试";
			} else if (src_txt.Equals("NO VIDEOS AVAILABLE")) {
				return "没有视频可用";
			} else if (src_txt.Equals("OFFROAD HILLS")) {
				return "奥拉德丘陵";
			} else if (src_txt.Equals("OFFROAD CAR NEEDED")) {
				return "需要更多的汽车";
			} else if (src_txt.Equals("DANGEROUS CLIMBS")) {
				return "危险的攀登";
			} else if (src_txt.Equals("OK")) {
				return "好的";
			} else if (src_txt.Equals("YOUR CAR")) {
				return "你的车";
			} else if (src_txt.Equals("YOUR RECORD")) {
				return "你的录音";
			} else if (src_txt.Equals("YOUR TIME:")) {
				return "你的时间：";
			} else if (src_txt.Equals("POWER")) {
				return "动力";
			} else if (src_txt.Equals("OBTAIN {0} BLUEPRINTS")) {
				return "获得{0} 蓝图";
			} else if (src_txt.Equals("SPECIAL CRATE")) {
				return "特别的箱子";
			} else if (src_txt.Equals("SOMETHING WENT WRONG AND THE PURCHASE FAILED. PLEASE TRY AGAIN.")) {
				return "有些错误，购买失败。 请再试一次。";
			} else if (src_txt.Equals("PURCHASE FAILED")) {
				return "购买失败";
			} else if (src_txt.Equals("CONGRATULATIONS!")) {
				return "恭喜！";
			} else if (src_txt.Equals("READY...")) {
				return "预备...";
			} else if (src_txt.Equals("RECOMMENDED CLASS:")) {
				return "推荐类别：";
			} else if (src_txt.Equals("YOUR RECORD:")) {
				return "你的记录：";
			} else if (src_txt.Equals("REQUIRED")) {
				return "需要";
			} else if (src_txt.Equals("RESUME")) {
				return "继续";
			} else if (src_txt.Equals("CONTINUE DRIVING")) {
				return "继续驾驶";
			} else if (src_txt.Equals("RETURN TO GARAGE")) {
				return "回到车库";
			} else if (src_txt.Equals("OPEN NOW!")) {
				return "现在打开！";
			} else if (src_txt.Equals("CHEST OPENING")) {
				return "打开的箱子";
			} else if (src_txt.Equals("MAXI5")) {
				return "阿斯顿·马丁";
			} else if (src_txt.Equals("SUPERLIGHT")) {
				return "法拉利";
			} else if (src_txt.Equals("GALLOP GT")) {
				return "驰聘";
			} else if (src_txt.Equals("SUPER WASP")) {
				return "世爵";
			} else if (src_txt.Equals("SUPER TURISMO")) {
				return "迪亚波罗";
			} else if (src_txt.Equals("REBELATOR")) {
				return "牧马人";
			} else if (src_txt.Equals("GTX")) {
				return "梅尔库斯";
			} else if (src_txt.Equals("HYPERSPORT")) {
				return "布加迪威龙";
			} else if (src_txt.Equals("SET...")) {
				return "设置...";
			} else if (src_txt.Equals("SETTINGS")) {
				return "设置";
			} else if (src_txt.Equals("SILVER")) {
				return "白银";
			} else if (src_txt.Equals("WATCH A VIDEO")) {
				return "观看视频";
			} else if (src_txt.Equals("SPRINT")) {
				return "短跑";
			} else if (src_txt.Equals("STORE")) {
				return "库存";
			} else if (src_txt.Equals("OBTAIN NEW CARS AND UPGRADE THEM WITH GOLD AND CASH")) {
				return "获得新车并用黄金和现金升级它们";
			} else if (src_txt.Equals("EXPLORE THE WORLD AND BEAT CHALLENGES!")) {
				return "探索世界并击败挑战！";
			} else if (src_txt.Equals("THE GAME IS UNPACKING ALL THE NECESSARY RESOURCES. PLEASE DO NOT CLOSE NOR MINIMIZE THE APPLICATION. THIS PROCESS WILL ONLY OCCUR ONCE; PLEASE WAIT…")) {
				return "游戏正在消耗所有必要的资源。 请不要关闭或尽量减少应用程序。 这个过程只会发生一次; 请耐心等待…";
			} else if (src_txt.Equals("ARENA")) {
				return "帕杰罗";
			} else if (src_txt.Equals("CONQUEROR")) {
				return "悍马";
			} else if (src_txt.Equals("SAURUS")) {
				return "保时捷";
			} else if (src_txt.Equals("BOXER")) {
				return "揽胜星脉";
			} else if (src_txt.Equals("TAP TO COLLECT")) {
				return "点击以收集";
			} else if (src_txt.Equals("TAP TO CONTINUE")) {
				return "点击以继续";
			} else if (src_txt.Equals("TAP TO OPEN")) {
				return "点击以打开";
			} else if (src_txt.Equals("TOTAL REWARDS")) {
				return "总奖励";
			} else if (src_txt.Equals("TO LEVEL")) {
				return "达到等级";
			} else if (src_txt.Equals("UNITS")) {
				return "单位";
			} else if (src_txt.Equals("UPGRADE")) {
				return "升级";
			} else if (src_txt.Equals("UPGRADE LOCKED")) {
				return "升级锁定";
			} else if (src_txt.Equals("UPGRADE POINT")) {
				return "升级点";
			} else if (src_txt.Equals("IMPROVE POWER, CONTROL AND BRAKES")) {
				return "改善动力，控制和制动";
			} else if (src_txt.Equals("UPGRADES")) {
				return "升级";
			} else if (src_txt.Equals("FREE")) {
				return "免费";
			} else if (src_txt.Equals("WARNING")) {
				return "警告";
			} else if (src_txt.Equals("TRY DIFFERENT COLORS FOR YOUR CAR")) {
				return "为您的车尝试不同的颜色";
			} else if (src_txt.Equals("ZONES")) {
				return "区域";
			}
			// Fallthrough: anything not listed is returned as given, including empty strings and
			// other-case variants of every key except CONTROL.
			return src_txt;
		}
	}
}
