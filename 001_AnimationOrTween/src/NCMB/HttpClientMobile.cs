/*
 * Declares the callback shapes an HTTP request reports through: a status code, a body as text or
 * bytes, and an error.
 */
using System.Security.Cryptography;
using UnityEngine;
using Json=FastJson.Json;

namespace NCMB
{
	internal delegate void HttpClientCallback (int statusCode, string responseData, NCMBException e);
	internal delegate void HttpClientFileDataCallback (int statusCode, byte[] responseData, NCMBException e);
}
