/*
 * Sends the game's server requests and turns each reply into game events. Each public method asks
 * FabricaDePeticionesMMO for a PeticionMMO built from the connector's Url and its own arguments,
 * then starts APIBase's enviarRequest as a coroutine on this component with a callback that reads
 * the reply's "api_msg" code. On kApiMsgTodoOk the callback reads "payload", posts a
 * NotificationCentre notification and, in many methods, copies text into conector.mensaje. In the
 * methods that handle them, token errors post one of two shared failure notifications carrying the
 * operation name. Results reach callers only through notifications, PlayerPrefs and the connector,
 * after the method has returned.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

// Clase de servicios que permite personalizar la comunicacion con servidor
public class ServiciosMMO : APIBase
{
    // Objeto de conexion
    private ConectorAPI conector;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    // Realizar autenticacion del cliente
    public void AutenticarCliente(ConectorAPI conector, string nombreOperacion = "")
    {
        
        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeAutenticacionDeCliente(conector.Url, conector.nombreCliente, conector.secretoCliente);

        // The reply is handled in the anonymous delegate, which captures conector and
        // nombreOperacion, so they are still available when the reply comes later. The coroutine
        // runs on this MonoBehaviour and stops if its GameObject is deactivated or destroyed
        // first.
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito

                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgCredencialesClienteInvalidas);

                // The fallback passed to ObtenerEntero is the invalid-credentials code, so a reply
                // without "api_msg" takes the logging branch. Any code other than the two listed
                // does nothing: no token is stored and nothing is posted.
                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        // If "payload" is absent, nodo stays null: no token is saved, no success
                        // notification is posted and conector.mensaje keeps its old value, even
                        // though the code was kApiMsgTodoOk.
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                        string tokenCliente = string.Empty;
                        if (nodo != null)
                        {
                            // The token is read from the RespuestaMMO that establecerContenido
                            // returns for the payload node, not from the top-level reply. If
                            // "token" is missing, string.Empty is used, and that empty string is
                            // still saved.
                            RespuestaMMO nodoEntidad = respuesta.establecerContenido(nodo);
                            tokenCliente = nodoEntidad.ObtenerCadena("token", string.Empty);
                            // The token is written to PlayerPrefs before the notification is
                            // posted, so a listener that reads "API.tokenCliente" when notified
                            // finds the new value. Unlike the data calls, conector.mensaje
                            // receives the whole reply text (CadenaJSON), not just the payload.
                            PlayerPrefs.SetString("API.tokenCliente", tokenCliente);
                            
                            //Lanzar notificacion de autenticacion de cliente exitosa
                            NotificationCentre.LanzarNotificacion(this, "API.autenticacionDeClienteExitosa");
                            
                            // Establecer el mensaje de respuesta
                            conector.mensaje = respuesta.CadenaJSON;
                        }
                        break;

                    // This only logs. No notification is posted, so code that waits for
                    // "API.autenticacionDeClienteExitosa" gets no signal that the attempt failed.
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgCredencialesClienteInvalidas:
                        Debug.Log("Credenciales de cliente invalidas");
                        break;
                }
            
            }));
    }

    // Realizar autenticacion del usuario
    public void AutenticarUsuario(ConectorAPI conector, string nombreOperacion = "")
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeAutenticacionDeUsuario(conector.Url, conector.usuario, conector.password);
        
        // Follows the same path as the client authentication above, but with the user's
        // credentials from the connector. The token goes to "API.tokenUsuario", and client-token
        // errors are also reported, because this request depends on the client token.
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgCredencialesUsuarioInvalidas);

                // args is built before the switch and only the client-token failure branch sends
                // it. Listeners use "nombreOperacion" to tell which operation failed.
                Hashtable args= new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                Debug.Log  ("Recibido");

                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                        string tokenUsuario = string.Empty;
                        if (nodo != null)
                        {
                            RespuestaMMO nodoEntidad = respuesta.establecerContenido(nodo);
                            tokenUsuario = nodoEntidad.ObtenerCadena("token", string.Empty);
                            // For example, a payload of {"token":"abc"} stores "abc" under
                            // "API.tokenUsuario" and then posts the success notification; a
                            // payload without "token" stores an empty string.
                            PlayerPrefs.SetString("API.tokenUsuario", tokenUsuario);
                            
                            //Lanzar notificacion de autenticacion de usuario exitosa
                            NotificationCentre.LanzarNotificacion(this, "API.autenticacionDeUsuarioExitosa");
                            
                            // Establecer el mensaje de respuesta
                            conector.mensaje = respuesta.CadenaJSON;
                        }
                        break;
                        
                // Invalid user credentials are only logged. Unlike the token errors below, no
                // notification is posted for them.
                case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgCredencialesUsuarioInvalidas:
                        Debug.Log  ("Fallo autenticacion usuario por credenciales invalidas");
                        break;
                
                // This method also sends kApiMsgTokenClienteNoRecibido to the client-token failure
                // notification. The item, block, profile and race-end methods below do not, so for
                // them that code does nothing.
                case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteNoRecibido:
                case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteInvalido:
                case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteExpirado:
                        Debug.Log  ("Fallo por token de cliente");
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado", args);
                        break;
                }
                
            }));
    }

    // Obtener items de tienda
    public void ObtenerItemsDeTienda(ConectorAPI conector, string nombreOperacion, string categoria = "")
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeItemsDeTienda(conector.Url, categoria);
        
        // The fallback code here is kApiMsgPrivilegiosInsuficientes, which no case in this switch
        // lists, so a reply without "api_msg", or one carrying that code, ends with nothing posted
        // and conector.mensaje unchanged.
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);

                // The operation name goes into args so the shared token-failure listeners can tell
                // which call failed.
                Hashtable args= new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);

                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                        if (nodo != null)
                        {
                            Debug.Log("Obtenidos items de tienda " + nodo.ToString());
                            
                            Hashtable tablaArgs = new Hashtable();
                            // The whole payload node is posted as is under "itemstienda".
                            // Listeners must read that exact key and cast the value back to a
                            // SimpleJSON node.
                            tablaArgs.Add("itemstienda", nodo);
                            NotificationCentre.LanzarNotificacion(this, "Tienda.ItemsRecuperados", tablaArgs);
                            
                            
                            // Only the payload text is stored in conector.mensaje, not the full
                            // reply as the authentication methods do.
                            conector.mensaje = nodo.ToString();
                        }
                        break;

                    // Client-token errors and user-token errors post different notifications, so a
                    // listener can decide which token to renew. Both carry the same args.
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteExpirado:
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado", args);
                        break;
                    
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioExpirado:
                        //Lanzar notificacion de autenticacion fallida por token de Usuario invalido o expirado
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado", args);
                        break;
                }
                
                
            }));
    }

    // Obtener items de inventario
    public void ObtenerItemsDeInventario(ConectorAPI conector, string nombreOperacion, string categoria = "")
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeItemsDeInventario(conector.Url, categoria);
        
        // Same steps as ObtenerItemsDeTienda, but for the player's inventory. The success
        // notification is "Jugador.ItemsRecuperados" and the payload key is "itemsjugador".
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
                
                Hashtable args= new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                
                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                        if (nodo != null)
                        {
                            Debug.Log("Obtenidos items de jugador " + nodo.ToString());
                            
                            Hashtable tablaArgs = new Hashtable();
                            // The key "itemsjugador" differs from the "itemstienda" used for shop
                            // items, so a listener that handles both must check each key.
                            tablaArgs.Add("itemsjugador", nodo);
                            
			                NotificationCentre.LanzarNotificacion(this, "Jugador.ItemsRecuperados",tablaArgs);
                            
                            conector.mensaje = nodo.ToString();

                        }
                        break;

                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteExpirado:
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado", args);
                        break;
                    
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioExpirado:
                        //Lanzar notificacion de autenticacion fallida por token de Usuario invalido o expirado
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado", args);
                        break;
                }
                
                
            }));
    }

    // Obtener los bloques construidos en servidor
    public void ObtenerBloquesConstruidos(ConectorAPI conector, string nombreOperacion)
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeConsultaDeBloquesConstruidos(conector.Url);
        
        // The request carries only the connector's Url. On success the payload is posted, but
        // conector.mensaje is not written, so callers that poll the connector see no change.
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
                
                Hashtable args= new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                
                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        // This is logged as soon as the code is kApiMsgTodoOk, before the payload
                        // is checked, so it also appears when "payload" is missing and nothing is
                        // posted.
                        Debug.Log("Obtenido bloque construido");
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                        if (nodo != null)
                        {
                            Hashtable tablaArgs = new Hashtable();
                            tablaArgs.Add("payload", nodo);
                            // The whole payload is posted under "payload" for the building code.
                            NotificationCentre.LanzarNotificacion(this, "Construccion.BloquesConstruidosRecuperados",tablaArgs);
                            
                        }
                        break;
                        
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteExpirado:
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado", args);
                        break;
                    
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioExpirado:
                        //Lanzar notificacion de autenticacion fallida por token de Usuario invalido o expirado
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado", args);
                        break;
                }
                
                
            }));
    }

    /// <summary>
    /// Asks the server to remove the block with identifier idOnline. On success the result is only
    /// logged; no notification is posted and conector.mensaje is not written.
    /// </summary>
    public void EliminarBloqueConstruido(ConectorAPI conector, string nombreOperacion, int idOnline)
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeDestruccionDeBloque(conector.Url, idOnline);
        
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
                
                Hashtable args= new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                // idOnline travels with the failure notifications under "id", so a listener can
                // find the block whose removal failed.
                args.Add("id", idOnline);
                
                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                        if (nodo != null)
                            Debug.Log("Bloque eliminado " + nodo.ToString());


                        break;
                        
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteExpirado:
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado", args);
                        break;
                    
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioExpirado:
                        //Lanzar notificacion de autenticacion fallida por token de Usuario invalido o expirado
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado", args);
                        break;
                }
                
                
            }));
    }

    // Registrar fin de carrera
    public void FinDeCarrera(ConectorAPI conector, string nombreOperacion, int posicion)
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeFinDeCarrera(conector.Url, posicion);
        
        // Sends the finishing position to the server. On success only a log line is written; the
        // payload is not read.
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
                
                Hashtable args= new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                // The position goes into args under "posicion", so a failure listener can tell
                // which result was not recorded.
                args.Add("posicion", posicion);
                
                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        
                            Debug.Log("Fin de carrera registrado");
                        
                        break;
                        
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteExpirado:
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado", args);
                        break;
                    
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioExpirado:
                        //Lanzar notificacion de autenticacion fallida por token de Usuario invalido o expirado
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado", args);
                        break;
                }
                
            }));
    }

    /// <summary>
    /// Sends one block's placement: item id, index, position and rotation per axis, and material.
    /// Together with idOnline these go to the request factory.
    /// </summary>
    public void PosicionarBloque(ConectorAPI conector, string nombreOperacion, int idOnline, int idItem, int indice, float posicionX, float posicionY, float posicionZ, float rotacionX, float rotacionY, float rotacionZ, int material)
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDePosicionamientoDeBloque(conector.Url, idOnline, idItem, indice, posicionX, posicionY, posicionZ, rotacionX, rotacionY, rotacionZ, material);
        
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
                
                Hashtable args= new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                // The failure args carry every placement value except idOnline. idItem is stored
                // under "itemtienda", the same key that ComprarItem and UsarItem use.
                args.Add("itemtienda", idItem);
                args.Add("indice", indice);
                args.Add("posicionX", posicionX);
                args.Add("posicionY", posicionY);
                args.Add("posicionZ", posicionZ);
                args.Add("rotacionX", rotacionX);
                args.Add("rotacionY", rotacionY);
                args.Add("rotacionZ", rotacionZ);
                args.Add("material", material);
                
                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        
                            Debug.Log("Bloque posicionado");
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                        if (nodo != null)
                        {
                            Hashtable tablaArgs = new Hashtable();
                            // Only the first element of the payload, nodo[0], is posted, so a
                            // listener receives a single block entry even if the server returns a
                            // list.
                            tablaArgs.Add("payload", nodo[0]);
                            NotificationCentre.LanzarNotificacion(this, "Construccion.BloquePosicionadoEnServidor",tablaArgs);
                            
                        }
                        break;
                        
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteExpirado:
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado", args);
                        break;
                    
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioExpirado:
                        //Lanzar notificacion de autenticacion fallida por token de Usuario invalido o expirado
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado", args);
                        break;
                }
                
            }));
    }

    // Consultar datos de perfil
    public void ConsultarPerfil(ConectorAPI conector, string nombreOperacion)
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeConsultaDePerfil(conector.Url);
        
        // Fetches the player's profile. The success notification carries only the first payload
        // element, while conector.mensaje gets the whole payload text.
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
                
                Hashtable args = new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                
                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                        if (nodo != null)
                        {
                            Debug.Log("Obtenido perfil de jugador " + nodo.ToString());

                            Hashtable tablaArgs = new Hashtable();
                            // nodo[0] assumes the profile comes as the first entry of a payload
                            // array. Listeners read it under "datosperfil".
                            tablaArgs.Add("datosperfil", nodo[0]);
                            
							NotificationCentre.LanzarNotificacion(this, "API.PerfilJugadorObtenido", tablaArgs);
                            
                            conector.mensaje = nodo.ToString();
                        }
                        break;
                        
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteExpirado:
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado", args);
                        break;
                    
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioExpirado:
                        //Lanzar notificacion de autenticacion fallida por token de Usuario invalido o expirado
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado", args);
                        break;
                }
                
                
            }));
    }

    // Registrar compra de item de tienda
    public void ComprarItem(ConectorAPI conector, string nombreOperacion, int idJugador, int idItem)
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeCompraDeItem(conector.Url, idJugador,idItem);
        
        // Reports a shop purchase. The switch handles only kApiMsgTodoOk, so token errors and any
        // other code end silently, with no failure notification.
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
                
                Hashtable args = new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                args.Add("jugador", idJugador);
                args.Add("itemtienda", idItem);
                
                switch (codigoRespuesta)
                {

                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);

                        if (nodo != null)
                        {
                            Debug.Log("Item comprado " + nodo.ToString());

                            // An empty payload (Count of 0) means the server did not record the
                            // purchase. Any non-empty payload counts as bought, and only the item
                            // id is posted back, not the payload.
                            if (nodo.Count > 0)
                            {
                                Hashtable tablaArgs = new Hashtable();
                                tablaArgs.Add("itemtabla", idItem);
                                NotificationCentre.LanzarNotificacion(this, "Tienda.ItemCompradoEnServidor",tablaArgs);
                        	}
                        	else
                        	{
                        		NotificationCentre.LanzarNotificacion(this, "Tienda.ItemNoCompradoEnServidor");
                        	}

                            conector.mensaje = nodo.ToString();
                        }
                        break;
                }
            }));
    }

    // Registrar avatar de jugador
    public void GuardarAvatar(ConectorAPI conector, string nombreOperacion, int bigote, int cachos, int orejas, int cuerpo, int ojos, int sombrero, int boca, int pelo, string nickname)
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeRegistroDeAvatar(conector.Url, bigote, cachos, orejas, cuerpo, ojos, sombrero, boca, pelo, nickname);

        // Unlike the other methods, this one checks whether the factory returned no request. If it
        // did, the method returns at once: no coroutine starts and no notification is posted.
        if (peticionMMO == null)
        {
            return;
        }
        
        // Sends the avatar's part indices and the nickname. Only kApiMsgTodoOk is handled, and its
        // notification carries the first payload element under "datosavatar".
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito

                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
                
                Hashtable args = new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                args.Add("bigote", bigote);
                args.Add("cachos", cachos);
                args.Add("orejas", orejas);
                args.Add("cuerpo", cuerpo);
                args.Add("ojos", ojos);
                args.Add("sombrero", sombrero);
                args.Add("boca", boca);
                args.Add("pelo", pelo);
                
                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                        if (nodo != null)
                        {
                            //busca obtener la informacion de los datos de avatar
                            Hashtable tablaArgs = new Hashtable();
                            // As in ConsultarPerfil, the avatar data is taken as the first element
                            // of the payload array.
                            tablaArgs.Add("datosavatar", nodo[0]);

                            Debug.Log("Avatar registrado" + nodo.ToString());

                            NotificationCentre.LanzarNotificacion(this, "Jugador.AvatarActualizado", tablaArgs);                            
                        }
                        break;
                }
            }));
    }

    // Consultar si existe un jugador registrado en facebook, norma o game center
    public void ConsultarSiExisteRegistroFacebook(ConectorAPI conector, string nombreOperacion,string idFacebook, string idNorma, string idGameCenter)
    {

            // The reply's "tipo" value indexes these arrays. For example, tipo "0" picks the
            // Facebook notification, "1" Norma and "2" Game Center; both arrays must keep this
            // order and length.
            string[] notificacionesExiste = { "Jugador.RegistroFacebookExiste", "Jugador.RegistroNormaExiste", "Jugador.RegistroGameCenterExiste" };
            string[] notificacionesNoExiste = { "Jugador.RegistroFacebookNoExiste", "Jugador.RegistroNormaNoExiste", "Jugador.RegistroGameCenterNoExiste" };


        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeConsultaExistenciaRegistroFacebook(conector.Url, idFacebook, idNorma, idGameCenter);
        
        // The three ids go to the factory together. The reply says in "existe" whether a
        // registration exists and in "tipo" which kind of id matched.
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);


                Hashtable args= new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                args.Add("idFacebook", idFacebook);
                args.Add("idNorma", idNorma);
                args.Add("idGameCenter", idGameCenter);
                
                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                        if (nodo != null)
                        {
                            // ToString on a SimpleJSON string node gives the JSON text with its
                            // quotes, for example "\"si\"", so the quotes are stripped on the next
                            // lines before comparing.
                            string existe = nodo["existe"].ToString();
                            string tipo = nodo["tipo"].ToString();
                            
                            existe = existe.Replace("\"", string.Empty);
                            tipo = tipo.Replace("\"", string.Empty);

                            // Only the exact lower-case "si" counts as existing. Any other value,
                            // including "SI" or an empty string, leads to the does-not-exist
                            // notification for the same tipo.
                            if (existe.Length > 0 && existe == "si")
                            {
                                // int.Parse throws a FormatException if tipo is not a whole number
                                // after the quotes are stripped. A number outside 0 to 2 throws
                                // IndexOutOfRangeException. In both cases nothing is posted and
                                // conector.mensaje is not written.
                                string notificacion = notificacionesExiste[int.Parse(tipo)];
                                NotificationCentre.LanzarNotificacion(this, notificacion);
                            }
                            else
                            {
                                string notificacion = notificacionesNoExiste[int.Parse(tipo)];
                                NotificationCentre.LanzarNotificacion(this, notificacion);
                            }
                            
                            // The payload text is stored in conector.mensaje after the
                            // notification is posted, so a listener that reads the connector
                            // during the notification still sees the old value.
                            conector.mensaje = nodo.ToString();
                        }
                        break;
                }
                
                
            }));
    }

    // Registrar uso de item de tienda
    public void UsarItem(ConectorAPI conector, string nombreOperacion, int idJugador, int idItem)
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeUsoDeItem(conector.Url, idJugador,idItem);
        
        // Reports that the player used an owned item. On success the item id is posted under
        // "itemjugador" and the payload text goes to conector.mensaje; only kApiMsgTodoOk is
        // handled.
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
                
                Hashtable args= new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                args.Add("jugador", idJugador);
                args.Add("itemtienda", idItem);
                
                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);

                        if (nodo != null)
                        {
                            
                            Debug.Log("Item usado " + nodo.ToString());
                            
                            Hashtable tablaArgs = new Hashtable();
                            tablaArgs.Add("itemjugador", idItem);
                            NotificationCentre.LanzarNotificacion(this, "Jugador.ItemUsadoEnServidor",tablaArgs);


                            conector.mensaje = nodo.ToString();
                        }
                        break;
                }
                
            }));
    }
    
	/// <summary>
	/// Registers a player with whatever fields are in the parametros Hashtable. The request is
	/// built from that table, and on success the notification is chosen from the ids the server
	/// returns.
	/// </summary>
	public void RegistrarUsuarioFacebook(ConectorAPI conector, string nombreOperacion, Hashtable parametros)
	{

		Util.Mensaje("ServicioMMO - Registrar Usuario Facebook");

		PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeRegistroDeUsuario(conector.Url, parametros);
		
		// This callback logs through Util.Mensaje instead of Debug.Log, unlike most of the other
		// methods.
		StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
			               {
			//Descargado con exito
			int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
			
			Util.Mensaje("en respuesta " + codigoRespuesta);


			Hashtable args = new Hashtable();
			
			args.Add("nombreOperacion", nombreOperacion);
			
			// Every parameter is copied into args so failure listeners get the whole registration
			// request. "nombreOperacion" is added first and the ContainsKey check skips
			// duplicates, so a parameter with that name cannot replace the operation name.
			foreach (string variableAReemplazar in parametros.Keys)
			{
				Util.Mensaje("agregando " + variableAReemplazar);
				
				if (!args.ContainsKey(variableAReemplazar))
				{
					args.Add(variableAReemplazar, parametros[variableAReemplazar]);
				}
			}
			
			switch(codigoRespuesta)
			{
				case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
				SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);


					if (nodo != null)
				{
						
						// A payload array with exactly one element is unwrapped to that element,
						// so the "idNorma" and "idGameCenter" lookups below read the player
						// object. With zero or several elements the lookups run on the array
						// itself.
						if (nodo.Count == 1)
						{
							nodo = nodo[0];
						}

					string idNorma;

					// When the reply has an id, its quotes are stripped as in
					// ConsultarSiExisteRegistroFacebook; otherwise the key name itself is used as
					// a placeholder.
					if (nodo["idNorma"] != null)
					{
						idNorma = nodo["idNorma"].ToString();
						idNorma = idNorma.Replace("\"", string.Empty);
					}
					else
					{
						// The placeholder "idNorma" is one of the values rejected below, so a
						// missing field is treated the same as an empty or null id.
						idNorma = "idNorma";
					}                        

					string idGameCenter;

					if (nodo["idGameCenter"] != null)
					{
						idGameCenter = nodo["idGameCenter"].ToString();
						idGameCenter = idGameCenter.Replace("\"", string.Empty);
					}
					else
					{
						idGameCenter = "idGameCenter";
					}


					// Facebook is the default. It is kept only when neither a Norma id nor a Game
					// Center id passes the checks below.
					string notificacion = "Jugador.RegistroFacebookCreado";


					// A Norma id takes priority over Game Center. The strings "IdNorma",
					// "idNorma", "null", "NULL" and "" count as no id. For example, idNorma "null"
					// and idGameCenter "77" give "Jugador.RegistroGameCenterCreado"; if both are
					// valid, "Jugador.RegistroNormaCreado" wins.
					if (idNorma != "IdNorma" && idNorma != "idNorma" && idNorma != "null" &&  idNorma != "NULL" && idNorma != string.Empty)
					{
						Debug.Log("idNORMA =========== " + idNorma);
						notificacion = "Jugador.RegistroNormaCreado";


					}
					else if (idGameCenter != "IdGameCenter" && idGameCenter != "idGameCenter"  && idGameCenter != "null" &&  idGameCenter != "NULL" && idGameCenter != string.Empty)
					{
						Debug.Log("idGameCenter =========== " + idGameCenter);
						notificacion = "Jugador.RegistroGameCenterCreado";
					}

					Util.Mensaje("Jugador registrado  " + nodo.ToString() + "enviar notificacion " + notificacion);					
					
					NotificationCentre.LanzarNotificacion(this, notificacion);
					
					conector.mensaje = nodo.ToString();
				}
				break;
				
				// All three client-token codes, including token not received, post the
				// client-token failure with the merged args.
				case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteNoRecibido:
				case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteInvalido:
				case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteExpirado:
					Util.Mensaje("fallo token cliente");
				
				NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado", args);
				break;
				
				case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioInvalido:
				case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioExpirado:
					//Lanzar notificacion de autenticacion fallida por token de Usuario invalido o expirado
					NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado", args);
					break;
			}
			
			
		}));
	}

    // Registrar recoleccion de moneda
    public void RecogerMoneda(ConectorAPI conector, string nombreOperacion)
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeRecoleccionDeMoneda(conector.Url);
        
        // Reports a collected coin. On success the server's "pick" flag decides whether the new
        // coin total is posted; the payload text goes to conector.mensaje in either case.
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
                
                Debug.Log("en respuesta " + codigoRespuesta);
                
                Hashtable args= new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                
                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                        if (nodo != null)
                        {
                            // A missing "pick" makes this lookup depend on SimpleJSON's handling
                            // of absent keys. Only the quote-stripped value "si" leads to an
                            // update below.
                            string registrado = nodo["pick"].ToString();

                            registrado = registrado.Replace("\"", string.Empty);
                            
                            if (registrado.Length > 0 && registrado == "si")
                            {
                                Hashtable tablaArgs = new Hashtable();
                                // "draguimonedas" is read with AsInt, so listeners of
                                // "Jugador.DraguiMonedasActualizadas" receive an int, not a JSON
                                // node.
                                tablaArgs.Add("draguimonedas", nodo["draguimonedas"].AsInt);
                                NotificationCentre.LanzarNotificacion(this, "Jugador.DraguiMonedasActualizadas",tablaArgs);
                            }
                            
                            
                            conector.mensaje = nodo.ToString();
                        }
                        break;
                        
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteNoRecibido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteExpirado:
                        Debug.Log("fallo token cliente");
                        
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado", args);
                        break;
                    
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioExpirado:
                        //Lanzar notificacion de autenticacion fallida por token de Usuario invalido o expirado
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado", args);
                        break;
                }
                
                
            }));
    }

    // Registra la compra de moneda dentro del juego
    public void ComprarPackMonedas(ConectorAPI conector, string nombreOperacion, Hashtable parametros)
    {


        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeRegistroDeCompraDePackMonedas(conector.Url, parametros);
        
        // Records a coin-pack purchase from the parametros table. On success it posts the updated
        // coin total the same way RecogerMoneda does, but it checks the "registrado" flag instead
        // of "pick".
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
                       {
        
                               //Descargado con exito
                               int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
        
                               // The explicit cast throws InvalidCastException if "itemtienda"
                               // holds a non-string value such as a boxed int. If the key is
                               // absent it yields null, and null is then put in args.
                               string itemcompra = (string)parametros["itemtienda"];


                               Hashtable args= new Hashtable();
                               args.Add("nombreOperacion", nombreOperacion);
                               args.Add("itemtienda", itemcompra);
        
                               switch (codigoRespuesta)
                               {
                                   case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                                       SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                                       if (nodo != null)
                               		   {
                               				// After quote stripping, only "si" posts the new
                               				// balance. Any other value leaves the coins unchanged,
                               				// but the payload text is still written to
                               				// conector.mensaje.
                               				string registrado = nodo["registrado"].ToString();

                             		   		registrado = registrado.Replace("\"", string.Empty);
                             		
                             			    if (registrado.Length > 0 && registrado == "si")
                             			    {
                             			        Hashtable tablaArgs = new Hashtable();
			                                    tablaArgs.Add("draguimonedas", nodo["draguimonedas"].AsInt);

                                                NotificationCentre.LanzarNotificacion(this, "Jugador.DraguiMonedasActualizadas", tablaArgs);
                             			    }
        
			                                conector.mensaje = nodo.ToString();
			                            }
			                            break;
			                            
			                        case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteNoRecibido:
			                        case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteInvalido:
			                        case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteExpirado:
			                            Debug.Log("fallo token cliente");
			                            
			                            NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado", args);
			                            break;
			                        
			                       case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioInvalido:
			                       case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioExpirado:
			                           //Lanzar notificacion de autenticacion fallida por token de Usuario invalido o expirado
			                           NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado", args);
			                           break;
			                   }
			                          
                          }));
    }

    // Registrar el flag de tutorial visto
    public void SEnviarTutorialVisto(ConectorAPI conector, string nombreOperacion)
    {

        // El codigo especifico de esta metodo
        PeticionMMO peticionMMO = FabricaDePeticionesMMO.ConstruirPeticionDeMarcaDeTutorialVisto(conector.Url);
        
        // Tells the server the tutorial has been seen. On success nothing further happens: no
        // notification is posted and the connector is not written, so callers get no confirmation.
        StartCoroutine(enviarRequest(peticionMMO, delegate(RespuestaMMO respuesta)
            {
                //Descargado con exito
                int codigoRespuesta = respuesta.ObtenerEntero("api_msg", (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgPrivilegiosInsuficientes);
                
                Debug.Log("en respuesta " + codigoRespuesta);
                
                Hashtable args= new Hashtable();
                args.Add("nombreOperacion", nombreOperacion);
                
                switch (codigoRespuesta)
                {
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTodoOk:
                        SimpleJSON.JSONNode nodo = respuesta.ObtenerNodo("payload", null);
                        
                        break;
                        
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteNoRecibido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenClienteExpirado:
                        Debug.Log("fallo token cliente");
                        
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeClienteInvalidoOExpirado", args);
                        break;
                    
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioInvalido:
                    case (int)RespuestaMMO.CodigosDeRespuesta.kApiMsgTokenUsuarioExpirado:
                        //Lanzar notificacion de autenticacion fallida por token de Usuario invalido o expirado
                        NotificationCentre.LanzarNotificacion(this, "API.PeticionFallidaPorTokenDeUsuarioInvalidoOExpirado", args);
                        break;
                }
                
                
            }));
    }
}
