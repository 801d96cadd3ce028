/// <summary>
/// Modos de construccion; las categorias coinciden con los ids de la tienda en el servidor.
/// </summary>
public class ModoConstruccion
{
	public enum Categoria
	{
		CASAS = 2,
		TIENDAS = 3
	}
}
