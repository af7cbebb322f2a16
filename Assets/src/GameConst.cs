/// <summary>
/// Holds two float scale factors and fixed string prefixes used to build label and icon keys.
/// </summary>
public class GameConst {

	public const float CREDIT_SCALE = 5f;
	public const float CRYSTAL_SCALE = 8f;

	public const string TYPELABEL       = "Aniform_Type_Index_";
	public const string RARITYLABEL     = "Aniform_Rarity_";
	public const string SPECIESLABEL    = "Aniform_Species_Index_";
	public const string ELEMENTALLABEL  = "Aniform_Elemental_";
	public const string ELEMENTALICON   = "icon_element_0";
}
