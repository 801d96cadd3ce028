/*
 * Names the eight block actions: four moves and four rotations, one per direction.
 */
using UnityEngine;


public enum EMovimientosBloque
{
	kMoverArriba,
	kMoverAbajo,
	kMoverIzquierda,
	kMoverDerecha,
	
	kRotarArriba,
	kRotarAbajo,
	kRotarIzquierda,
	kRotarDerecha
};
