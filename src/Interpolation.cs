/*
 * Static curve blends from y1 at mu 0 to y2 at mu 1; the four-point methods use y0 and y3 as the
 * neighbours that shape the curve. Cosine eases with a half cosine, and Cubic, CatmullRom and
 * Hermite evaluate cubic polynomials in mu.
 */
using UnityEngine;

public static class Interpolation {

	public static Vector3 Cosine(Vector3 y1, Vector3 y2, float mu)
	{
		float mu2;
		// Maps mu onto an eased weight; e.g. mu 0.25 gives (1 - 0.707) / 2 ≈ 0.146 and mu 0.5
		// gives 0.5.
		mu2 = (1-Mathf.Cos(mu*Mathf.PI))/2;
		return (y1*(1-mu2)+y2*mu2);
	}
   
	public static Vector3 Cubic(Vector3 y0, Vector3 y1, Vector3 y2, Vector3 y3, float mu)
	{
		Vector3 a0,a1,a2,a3;
		float mu2;
		mu2 = mu*mu;
		// The coefficients sum to y2, so mu 1 lands on y2 and mu 0 on y1.
		a0 = y3 - y2 - y0 + y1;
		a1 = y0 - y1 - a0;
		a2 = y2 - y0;
		a3 = y1;
		return (a0*mu*mu2 + a1*mu2 + a2*mu + a3);
	}
   
	public static Vector3 CatmullRom(Vector3 y0,Vector3 y1,Vector3 y2,Vector3 y3,float mu)
	{
		Vector3 a0, a1, a2, a3;
		float mu2;
		mu2 = mu * mu;
		a0 = -0.5f * y0 + 1.5f * y1 - 1.5f * y2 + 0.5f * y3;
		a1 = y0 - 2.5f * y1 + 2 * y2 - 0.5f * y3;
		a2 = -0.5f * y0 + 0.5f * y2;
		a3 = y1;
		return (a0 * mu * mu2 + a1 * mu2 + a2 * mu + a3);
	}

	public static Vector3 Hermite(Vector3 y0,Vector3 y1, Vector3 y2,Vector3 y3, float mu, float tension = 0f, float bias = 0f)
	{	
		float mu2 = mu * mu;
		float mu3 = mu2 * mu;
		// Tangents mix the two neighbouring segment differences; tension 0 and bias 0 take their
		// plain average, tension 1 flattens them to zero, and bias shifts the weight between
		// segments.
		Vector3 m0  = (y1 - y0) * (1 + bias) * (1 - tension) / 2;
		m0 += (y2 - y1) * (1 - bias) * (1 - tension) / 2;
		Vector3 m1  = (y2 - y1) * (1 + bias) * (1 - tension) / 2;
		m1 += (y3 - y2) * (1 - bias) * (1 - tension) / 2;
		float a0 =  2 * mu3 - 3 * mu2 + 1;
		float a1 =      mu3 - 2 * mu2 + mu;
		float a2 =      mu3 -     mu2;
		float a3 = -2 * mu3 + 3 * mu2;

		return (a0 * y1 + a1 * m0 + a2 * m1 + a3 * y2);
	}
}
