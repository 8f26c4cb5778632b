/*
 * Text shortening by characters or whole words, trimming at the right, middle or left.
 */
namespace ZallaRen.WpfClient.Controls;

public enum TextReducingStrategy
{
	CharactersRight,
	WordsRight,
	CharactersMiddle,
	WordsMiddle,
	CharactersLeft,
	WordsLeft
}
