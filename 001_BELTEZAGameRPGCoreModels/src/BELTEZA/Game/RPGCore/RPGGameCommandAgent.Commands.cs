using BELTEZA.Game.Shared.Models.Agents;
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore
{
    public class RPGGameCommandAgent : IGameCommandAgent
    {
        #region Properties

        #region Camera Commands
        /// <summary>
        /// Camera - Increase Yaw
        /// </summary>
        [Description("Camera - Increase Yaw")]
        public const int CameraIncrementYaw = 10;

        /// <summary>
        /// Camera - Decrease Yaw
        /// </summary>
        [Description("Camera - Decrease Yaw")]
        public const int CameraDecrementYaw = 11;

        /// <summary>
        /// Camera - Increase Pitch
        /// </summary>
        [Description("Camera - Increase Pitch")]
        public const int CameraIncrementPitch = 12;

        /// <summary>
        /// Camera - Decrease Pitch
        /// </summary>
        [Description("Camera - Decrease Pitch")]
        public const int CameraDecrementPitch = 13;

        /// <summary>
        /// Camera - Increase Roll
        /// </summary>
        [Description("Camera - Increase Roll")]
        public const int CameraIncrementRoll = 14;

        /// <summary>
        /// Camera - Decrease Roll
        /// </summary>
        [Description("Camera - Decrease Roll")]
        public const int CameraDecrementRoll = 15;

        /// <summary>
        /// Camera - Increase Render Distance
        /// </summary>
        [Description("Camera - Increase Render Distance")]
        public const int CameraIncrementRenderDistance = 16;

        /// <summary>
        /// Camera - Decrease Render Distance
        /// </summary>
        [Description("Camera - Decrease Render Distance")]
        public const int CameraDecrementRenderDistance = 17;

        /// <summary>
        /// Camera - Increase Field of View
        /// </summary>
        [Description("Camera - Increase Field of View")]
        public const int CameraIncrementFieldOfView = 18;

        /// <summary>
        /// Camera - Decrease Field of View
        /// </summary>
        [Description("Camera - Decrease Field of View")]
        public const int CameraDecrementFieldOfView = 19;
        #endregion

        #region Ambulation State
        /// <summary>
        /// Ambulation State 1
        /// </summary>
        [Description("Ambulation State 1")]
        public const int Ambulation1 = 101;
        /// <summary>
        /// Ambulation State 2
        /// </summary>
        [Description("Ambulation State 2")]
        public const int Ambulation2 = 102;
        /// <summary>
        /// Ambulation State 3
        /// </summary>
        [Description("Ambulation State 3")]
        public const int Ambulation3 = 103;
        /// <summary>
        /// Ambulation State 4
        /// </summary>
        [Description("Ambulation State 4")]
        public const int Ambulation4 = 104;
        /// <summary>
        /// Ambulation State 5
        /// </summary>
        [Description("Ambulation State 5")]
        public const int Ambulation5 = 105;
        /// <summary>
        /// Ambulation State 6
        /// </summary>
        [Description("Ambulation State 6")]
        public const int Ambulation6 = 106;
        /// <summary>
        /// Ambulation State 7
        /// </summary>
        [Description("Ambulation State 7")]
        public const int Ambulation7 = 107;
        /// <summary>
        /// Ambulation State 8
        /// </summary>
        [Description("Ambulation State 8")]
        public const int Ambulation8 = 108;
        /// <summary>
        /// Ambulation State 9
        /// </summary>
        [Description("Ambulation State 9")]
        public const int Ambulation9 = 109;
        /// <summary>
        /// Ambulation State 10
        /// </summary>
        [Description("Ambulation State 10")]
        public const int Ambulation10 = 110;
        /// <summary>
        /// Ambulation State 11
        /// </summary>
        [Description("Ambulation State 11")]
        public const int Ambulation11 = 111;
        /// <summary>
        /// Ambulation State 12
        /// </summary>
        [Description("Ambulation State 12")]
        public const int Ambulation12 = 112;
        /// <summary>
        /// Ambulation State 13
        /// </summary>
        [Description("Ambulation State 13")]
        public const int Ambulation13 = 113;
        /// <summary>
        /// Ambulation State 14
        /// </summary>
        [Description("Ambulation State 14")]
        public const int Ambulation14 = 114;
        /// <summary>
        /// Ambulation State 15
        /// </summary>
        [Description("Ambulation State 15")]
        public const int Ambulation15 = 115;
        /// <summary>
        /// Ambulation State 16
        /// </summary>
        [Description("Ambulation State 16")]
        public const int Ambulation16 = 116;
        /// <summary>
        /// Ambulation State 17
        /// </summary>
        [Description("Ambulation State 17")]
        public const int Ambulation17 = 117;
        /// <summary>
        /// Ambulation State 18
        /// </summary>
        [Description("Ambulation State 18")]
        public const int Ambulation18 = 118;
        /// <summary>
        /// Ambulation State 19
        /// </summary>
        [Description("Ambulation State 19")]
        public const int Ambulation19 = 119;
        /// <summary>
        /// Ambulation State 20
        /// </summary>
        [Description("Ambulation State 20")]
        public const int Ambulation20 = 120;
        /// <summary>
        /// Ambulation State 21
        /// </summary>
        [Description("Ambulation State 21")]
        public const int Ambulation21 = 121;
        /// <summary>
        /// Ambulation State 22
        /// </summary>
        [Description("Ambulation State 22")]
        public const int Ambulation22 = 122;
        /// <summary>
        /// Ambulation State 23
        /// </summary>
        [Description("Ambulation State 23")]
        public const int Ambulation23 = 123;
        /// <summary>
        /// Ambulation State 24
        /// </summary>
        [Description("Ambulation State 24")]
        public const int Ambulation24 = 124;
        /// <summary>
        /// Ambulation State 25
        /// </summary>
        [Description("Ambulation State 25")]
        public const int Ambulation25 = 125;
        /// <summary>
        /// Ambulation State 26
        /// </summary>
        [Description("Ambulation State 26")]
        public const int Ambulation26 = 126;
        /// <summary>
        /// Ambulation State 27
        /// </summary>
        [Description("Ambulation State 27")]
        public const int Ambulation27 = 127;
        /// <summary>
        /// Ambulation State 28
        /// </summary>
        [Description("Ambulation State 28")]
        public const int Ambulation28 = 128;
        /// <summary>
        /// Ambulation State 29
        /// </summary>
        [Description("Ambulation State 29")]
        public const int Ambulation29 = 129;
        /// <summary>
        /// Ambulation State 30
        /// </summary>
        [Description("Ambulation State 30")]
        public const int Ambulation30 = 130;
        /// <summary>
        /// Ambulation State 31
        /// </summary>
        [Description("Ambulation State 31")]
        public const int Ambulation31 = 131;
        /// <summary>
        /// Ambulation State 32
        /// </summary>
        [Description("Ambulation State 32")]
        public const int Ambulation32 = 132;
        /// <summary>
        /// Ambulation State 33
        /// </summary>
        [Description("Ambulation State 33")]
        public const int Ambulation33 = 133;
        /// <summary>
        /// Ambulation State 34
        /// </summary>
        [Description("Ambulation State 34")]
        public const int Ambulation34 = 134;
        /// <summary>
        /// Ambulation State 35
        /// </summary>
        [Description("Ambulation State 35")]
        public const int Ambulation35 = 135;
        /// <summary>
        /// Ambulation State 36
        /// </summary>
        [Description("Ambulation State 36")]
        public const int Ambulation36 = 136;
        /// <summary>
        /// Ambulation State 37
        /// </summary>
        [Description("Ambulation State 37")]
        public const int Ambulation37 = 137;
        /// <summary>
        /// Ambulation State 38
        /// </summary>
        [Description("Ambulation State 38")]
        public const int Ambulation38 = 138;
        /// <summary>
        /// Ambulation State 39
        /// </summary>
        [Description("Ambulation State 39")]
        public const int Ambulation39 = 139;
        /// <summary>
        /// Ambulation State 40
        /// </summary>
        [Description("Ambulation State 40")]
        public const int Ambulation40 = 140;
        /// <summary>
        /// Ambulation State 41
        /// </summary>
        [Description("Ambulation State 41")]
        public const int Ambulation41 = 141;
        /// <summary>
        /// Ambulation State 42
        /// </summary>
        [Description("Ambulation State 42")]
        public const int Ambulation42 = 142;
        /// <summary>
        /// Ambulation State 43
        /// </summary>
        [Description("Ambulation State 43")]
        public const int Ambulation43 = 143;
        /// <summary>
        /// Ambulation State 44
        /// </summary>
        [Description("Ambulation State 44")]
        public const int Ambulation44 = 144;
        /// <summary>
        /// Ambulation State 45
        /// </summary>
        [Description("Ambulation State 45")]
        public const int Ambulation45 = 145;
        /// <summary>
        /// Ambulation State 46
        /// </summary>
        [Description("Ambulation State 46")]
        public const int Ambulation46 = 146;
        /// <summary>
        /// Ambulation State 47
        /// </summary>
        [Description("Ambulation State 47")]
        public const int Ambulation47 = 147;
        /// <summary>
        /// Ambulation State 48
        /// </summary>
        [Description("Ambulation State 48")]
        public const int Ambulation48 = 148;
        /// <summary>
        /// Ambulation State 49
        /// </summary>
        [Description("Ambulation State 49")]
        public const int Ambulation49 = 149;
        /// <summary>
        /// Ambulation State 50
        /// </summary>
        [Description("Ambulation State 50")]
        public const int Ambulation50 = 150;
        /// <summary>
        /// Ambulation State 51
        /// </summary>
        [Description("Ambulation State 51")]
        public const int Ambulation51 = 151;
        /// <summary>
        /// Ambulation State 52
        /// </summary>
        [Description("Ambulation State 52")]
        public const int Ambulation52 = 152;
        /// <summary>
        /// Ambulation State 53
        /// </summary>
        [Description("Ambulation State 53")]
        public const int Ambulation53 = 153;
        /// <summary>
        /// Ambulation State 54
        /// </summary>
        [Description("Ambulation State 54")]
        public const int Ambulation54 = 154;
        /// <summary>
        /// Ambulation State 55
        /// </summary>
        [Description("Ambulation State 55")]
        public const int Ambulation55 = 155;
        /// <summary>
        /// Ambulation State 56
        /// </summary>
        [Description("Ambulation State 56")]
        public const int Ambulation56 = 156;
        /// <summary>
        /// Ambulation State 57
        /// </summary>
        [Description("Ambulation State 57")]
        public const int Ambulation57 = 157;
        /// <summary>
        /// Ambulation State 58
        /// </summary>
        [Description("Ambulation State 58")]
        public const int Ambulation58 = 158;
        /// <summary>
        /// Ambulation State 59
        /// </summary>
        [Description("Ambulation State 59")]
        public const int Ambulation59 = 159;
        /// <summary>
        /// Ambulation State 60
        /// </summary>
        [Description("Ambulation State 60")]
        public const int Ambulation60 = 160;
        /// <summary>
        /// Ambulation State 61
        /// </summary>
        [Description("Ambulation State 61")]
        public const int Ambulation61 = 161;
        /// <summary>
        /// Ambulation State 62
        /// </summary>
        [Description("Ambulation State 62")]
        public const int Ambulation62 = 162;
        /// <summary>
        /// Ambulation State 63
        /// </summary>
        [Description("Ambulation State 63")]
        public const int Ambulation63 = 163;
        /// <summary>
        /// Ambulation State 64
        /// </summary>
        [Description("Ambulation State 64")]
        public const int Ambulation64 = 164;
        /// <summary>
        /// Ambulation State 65
        /// </summary>
        [Description("Ambulation State 65")]
        public const int Ambulation65 = 165;
        /// <summary>
        /// Ambulation State 66
        /// </summary>
        [Description("Ambulation State 66")]
        public const int Ambulation66 = 166;
        /// <summary>
        /// Ambulation State 67
        /// </summary>
        [Description("Ambulation State 67")]
        public const int Ambulation67 = 167;
        /// <summary>
        /// Ambulation State 68
        /// </summary>
        [Description("Ambulation State 68")]
        public const int Ambulation68 = 168;
        /// <summary>
        /// Ambulation State 69
        /// </summary>
        [Description("Ambulation State 69")]
        public const int Ambulation69 = 169;
        /// <summary>
        /// Ambulation State 70
        /// </summary>
        [Description("Ambulation State 70")]
        public const int Ambulation70 = 170;
        /// <summary>
        /// Ambulation State 71
        /// </summary>
        [Description("Ambulation State 71")]
        public const int Ambulation71 = 171;
        /// <summary>
        /// Ambulation State 72
        /// </summary>
        [Description("Ambulation State 72")]
        public const int Ambulation72 = 172;
        /// <summary>
        /// Ambulation State 73
        /// </summary>
        [Description("Ambulation State 73")]
        public const int Ambulation73 = 173;
        /// <summary>
        /// Ambulation State 74
        /// </summary>
        [Description("Ambulation State 74")]
        public const int Ambulation74 = 174;
        /// <summary>
        /// Ambulation State 75
        /// </summary>
        [Description("Ambulation State 75")]
        public const int Ambulation75 = 175;
        /// <summary>
        /// Ambulation State 76
        /// </summary>
        [Description("Ambulation State 76")]
        public const int Ambulation76 = 176;
        /// <summary>
        /// Ambulation State 77
        /// </summary>
        [Description("Ambulation State 77")]
        public const int Ambulation77 = 177;
        /// <summary>
        /// Ambulation State 78
        /// </summary>
        [Description("Ambulation State 78")]
        public const int Ambulation78 = 178;
        /// <summary>
        /// Ambulation State 79
        /// </summary>
        [Description("Ambulation State 79")]
        public const int Ambulation79 = 179;
        /// <summary>
        /// Ambulation State 80
        /// </summary>
        [Description("Ambulation State 80")]
        public const int Ambulation80 = 180;
        /// <summary>
        /// Ambulation State 81
        /// </summary>
        [Description("Ambulation State 81")]
        public const int Ambulation81 = 181;
        /// <summary>
        /// Ambulation State 82
        /// </summary>
        [Description("Ambulation State 82")]
        public const int Ambulation82 = 182;
        /// <summary>
        /// Ambulation State 83
        /// </summary>
        [Description("Ambulation State 83")]
        public const int Ambulation83 = 183;
        /// <summary>
        /// Ambulation State 84
        /// </summary>
        [Description("Ambulation State 84")]
        public const int Ambulation84 = 184;
        /// <summary>
        /// Ambulation State 85
        /// </summary>
        [Description("Ambulation State 85")]
        public const int Ambulation85 = 185;
        /// <summary>
        /// Ambulation State 86
        /// </summary>
        [Description("Ambulation State 86")]
        public const int Ambulation86 = 186;
        /// <summary>
        /// Ambulation State 87
        /// </summary>
        [Description("Ambulation State 87")]
        public const int Ambulation87 = 187;
        /// <summary>
        /// Ambulation State 88
        /// </summary>
        [Description("Ambulation State 88")]
        public const int Ambulation88 = 188;
        /// <summary>
        /// Ambulation State 89
        /// </summary>
        [Description("Ambulation State 89")]
        public const int Ambulation89 = 189;
        /// <summary>
        /// Ambulation State 90
        /// </summary>
        [Description("Ambulation State 90")]
        public const int Ambulation90 = 190;
        /// <summary>
        /// Ambulation State 91
        /// </summary>
        [Description("Ambulation State 91")]
        public const int Ambulation91 = 191;
        /// <summary>
        /// Ambulation State 92
        /// </summary>
        [Description("Ambulation State 92")]
        public const int Ambulation92 = 192;
        /// <summary>
        /// Ambulation State 93
        /// </summary>
        [Description("Ambulation State 93")]
        public const int Ambulation93 = 193;
        /// <summary>
        /// Ambulation State 94
        /// </summary>
        [Description("Ambulation State 94")]
        public const int Ambulation94 = 194;
        /// <summary>
        /// Ambulation State 95
        /// </summary>
        [Description("Ambulation State 95")]
        public const int Ambulation95 = 195;
        /// <summary>
        /// Ambulation State 96
        /// </summary>
        [Description("Ambulation State 96")]
        public const int Ambulation96 = 196;
        /// <summary>
        /// Ambulation State 97
        /// </summary>
        [Description("Ambulation State 97")]
        public const int Ambulation97 = 197;
        /// <summary>
        /// Ambulation State 98
        /// </summary>
        [Description("Ambulation State 98")]
        public const int Ambulation98 = 198;
        /// <summary>
        /// Ambulation State 99
        /// </summary>
        [Description("Ambulation State 99")]
        public const int Ambulation99 = 199;
        /// <summary>
        /// Ambulation State 100
        /// </summary>
        [Description("Ambulation State 100")]
        public const int Ambulation100 = 200;
        #endregion

        #endregion
    }
}
