using InterMsg;

// Item positions (InterItem.mPosition, InterGhost.mInfoItems keys) of the worn slots, as GemStoneInlay.cs:381-523 names them;
// the wing sits at -62 (Wing.cs) and the four mount slots at Global.Q_Mount_Position_* (Mount.cs shows them as saddle/helmet/hoof/pendant).
// *Position: the strengthen-window slot, keyed by the same item position (InterClient.ItemTip reads mEquipWindow[position]).
// The last block (per-job window slots, skins, tally, top) is fixed by nothing: values free, distinct from every slot.
public class PositionDefine
{
    /// <summary>
    /// A const can only be built from constants, so Global's mount positions must be consts too.
    /// Their values are copied in when this compiles.
    /// </summary>
    public const int EquipPosition_qilonghuo = Global.Q_Mount_Position_Saddle;
    public const int EquipPosition_qilongjin = Global.Q_Mount_Position_Headgear;
    public const int EquipPosition_qilongchi = Global.Q_Mount_Position_Hoof;
    public const int EquipPosition_qilou = Global.Q_Mount_Position_Pendant;
    public const int EquipPosition_Weapon = InterItem.ITEM_WEAPON_POSITION;
    public const int EquipPosition_Clothing = InterItem.ITEM_CLOTH_POSITION;
    public const int EquipPosition_Hat = InterItem.ITEM_HAT_POSITION;
    /// <summary>
    /// The wing is the only worn slot given as a literal here, so it does not follow a change to
    /// the InterItem position constants.
    /// </summary>
    public const int EquipPosition_Wing = -62;
    public const int EquipPosition_Earring_L = InterItem.ITEM_RING1_POSITION;
    public const int EquipPosition_Earring_R = InterItem.ITEM_RING2_POSITION;
    public const int EquipPosition_Glove_L = InterItem.ITEM_GLOVE1_POSITION;
    public const int EquipPosition_Glove_R = InterItem.ITEM_GLOVE2_POSITION;
    public const int EquipPosition_Necklace = InterItem.ITEM_NICKLACE_POSITION;
    public const int EquipPosition_Mecial = InterItem.ITEM_HUIZHANG_POSITION;
    public const int EquipPosition_Belt = InterItem.ITEM_BELT_POSITION;
    public const int EquipPosition_Shoes = InterItem.ITEM_BOOT_POSITION;
    public const int EquipPosition_Holystone_L = InterItem.ITEM_HUNQI_POSITION;
    public const int EquipPosition_Holystone_R = InterItem.ITEM_DIAMOND_POSITION;

    /// <summary>
    /// These names hold the same values as the slots above, so a switch cannot list a slot and its
    /// alias as separate cases.
    /// </summary>
    public const int EquipPosition_WeaponPosition = EquipPosition_Weapon;
    public const int EquipPosition_NecklacePosition = EquipPosition_Necklace;
    public const int EquipPosition_ClothingPosition = EquipPosition_Clothing;
    public const int EquipPosition_EarringPositionLeft = EquipPosition_Earring_L;
    public const int EquipPosition_EarringPositionRight = EquipPosition_Earring_R;
    public const int EquipPosition_GloveLeft = EquipPosition_Glove_L;
    public const int EquipPosition_GloveRight = EquipPosition_Glove_R;
    public const int EquipPosition_MedalPosition = EquipPosition_Mecial;
    public const int EquipPosition_WaistbandPosition = EquipPosition_Belt;
    public const int EquipPosition_ShoesPosition = EquipPosition_Shoes;
    public const int EquipPosition_GemPositionRight = EquipPosition_Holystone_R;
    public const int EquipPosition_HatPosition = EquipPosition_Hat;

    /// <summary>
    /// The free values run down by one, from -101 to -137, with no gap and no repeat. The next free
    /// one is -138, as long as it matches no slot.
    /// </summary>
    public const int EquipPosition_SkinWeapon2 = -101;
    public const int EquipPosition_SkinClothing2 = -102;
    public const int EquipPosition_SkinHat3 = -103;
    public const int EquipPosition_Tally = -104;
    public const int EquipPosition_SkinEarring_L = -105;
    public const int EquipPosition_SkinEarring_R = -106;
    public const int EquipPosition_Skinglove_L = -107;
    public const int EquipPosition_Skinglove_R = -108;
    public const int EquipPosition_SkinNecklace = -109;
    public const int EquipPosition_SkinBelt = -110;
    public const int EquipPosition_SkinShoes = -111;
    public const int EquipPosition_SkinHolystone_L = -112;
    /// <summary>
    /// The per-job slots go in pairs: _Tao on the odd value and _Mo or _Moc on the even one after
    /// it, from -113/-114 to -135/-136.
    /// </summary>
    public const int EquipPosition_WeaponPosition_Tao = -113;
    public const int EquipPosition_WeaponPosition_Mo = -114;
    public const int EquipPosition_NecklacePosition_Tao = -115;
    public const int EquipPosition_NecklacePosition_Mo = -116;
    public const int EquipPosition_ClothingPosition_Tao = -117;
    public const int EquipPosition_ClothingPosition_Mo = -118;
    public const int EquipPosition_EarringPositionLeft_Tao = -119;
    public const int EquipPosition_EarringPositionLeft_Mo = -120;
    public const int EquipPosition_EarringPositionRight_Tao = -121;
    public const int EquipPosition_EarringPositionRight_Mo = -122;
    public const int EquipPosition_GloveLeft_Tao = -123;
    public const int EquipPosition_GloveLeft_Mo = -124;
    public const int EquipPosition_GloveRight_Tao = -125;
    public const int EquipPosition_GloveRight_Mo = -126;
    public const int EquipPosition_MedalPosition_Tao = -127;
    public const int EquipPosition_MedalPosition_Moc = -128;
    public const int EquipPosition_WaistbandPosition_Tao = -129;
    public const int EquipPosition_WaistbandPosition_Moc = -130;
    public const int EquipPosition_ShoesPosition_Tao = -131;
    public const int EquipPosition_ShoesPosition_Moc = -132;
    public const int EquipPosition_GemPositionRight_Tao = -133;
    public const int EquipPosition_GemPositionRight_Mo = -134;
    public const int EquipPosition_HatPosition_Tao = -135;
    public const int EquipPosition_HatPosition_Moc = -136;
    public const int EquipPosition_TopPosition = -137;
}
