/// <summary>
/// Model ids with implicit values: ITEM_00 to ITEM_12 are 0 to 12 and the four character models
/// follow at 13 to 16, so adding an item shifts their values.
/// </summary>
public enum ModelID : int 
{
    ITEM_00,
    ITEM_01,
    ITEM_02,
    ITEM_03,
    ITEM_04,
    ITEM_05,
    ITEM_06,
    ITEM_07,
    ITEM_08,
    ITEM_09,
    ITEM_10,
    ITEM_11,
    ITEM_12,
    
    ITEM_DESMOND,
    ITEM_KAPU,
    ITEM_LIZ,
	ITEM_PAGO
}
