/// <summary>
/// Enumerations used by markup layout: display types named after CSS values, text alignment,
/// decoration, tokenizer token kinds and vertical alignment.
/// </summary>
public enum dfMarkupDisplayType
{
	inline,
	block,
	listItem,
	inlineBlock,
	table,
	inlineTable,
	tableRowGroup,
	tableHeaderGroup,
	tableFooterGroup,
	tableRow,
	tableColumnGroup,
	tableColumn,
	tableCell,
	tableCaption,
	none,
	inherit
}

public enum dfMarkupTextAlign
{
	Left,
	Right,
	Center,
	Justify
}

public enum dfMarkupTextDecoration
{
	None,
	Underline,
	Overline,
	LineThrough
}

public enum dfMarkupTokenType
{
	Invalid,
	Text,
	Whitespace,
	Newline,
	StartTag,
	EndTag
}

public enum dfMarkupVerticalAlign
{
	Baseline,
	Top,
	Middle,
	Bottom,
	None
}
