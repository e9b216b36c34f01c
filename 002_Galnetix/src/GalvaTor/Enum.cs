/*
 * Field descriptor enums: FieldType names value kinds and FieldList names fields, both closing
 * with Max, and OPENMODE pairs read or write with binary or text.
 */
namespace GalvaTor
{
	public enum FieldType 
	{
		Int,
		Float,
		String,
	    Color,
		Max,
	}
	
	public enum FieldList
	{
		Conditional,
		Event,
		Count,
		Type,
		Time,
		X,
		Y,
		Index_Group,
        Width,
        Height,
        Value,
        ThinkTime,
        Percent,
        StartX,
        StartY,
		EndX,
		EndY,
		TargetID,
		TargetIndex,
		TargetGroup,
        Index, 
        Group, 
        Bundle, 
        Value_Float, 
        Color,
		Max,
	}

	public enum OPENMODE
	{
		NONE,
		READ_BINARY,
		WRITE_BINARY,
		READ_TEXT,
		WRITE_TEXT,
	}
}
