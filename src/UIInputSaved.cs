/*
 * An input field subclass that adds no members of its own.
 */
#region Unused Lines

#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 168

#endregion

public class UIInputSaved : UIInput
{
}
