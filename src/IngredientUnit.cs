/// <summary>
/// Lists four units for measuring an ingredient, from spoon to piece.
/// </summary>
public enum IngredientUnit
{
	Spoon,
	Cup,
	Bowl,
	Piece
}
