/// <summary>
/// A button whose up and down icons are art.
/// </summary>
public class DNButtonUpDownIcon : DNGuiObject
{}
