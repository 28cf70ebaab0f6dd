/*
 * Checks activation codes against a table that maps the SHA-1 hex of each upper-cased code to an
 * expiry time, and on success sets the activation option.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Assets.CyneTec.Unity3D.Application;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.PromoCode
{
    public class ActivationCodeManager
    {
        private const string DefalultPathToJson = "promo_codes.json";

        public enum ActivationResult
        {
            Success,
            InvalidCode,
            ExpiredCode
        }

        private readonly Dictionary<string, DateTime> _activationCodes = new Dictionary<string, DateTime>();

        public ActivationCodeManager()
            : this( DefalultPathToJson )
        {
        }

        public ActivationCodeManager( string pathToJson )
        {
        }

        public ActivationResult TryActivate( string code )
        {
            // Upper-casing before hashing makes codes case-insensitive.
            var hash = Sha1( code.ToUpper() );

            if ( !_activationCodes.ContainsKey( hash ) )
                return ActivationResult.InvalidCode;

            // Compares the start of the stored day with the current time, so a code counts as
            // expired from the first moment of its stored day onward.
            if ( _activationCodes[hash].Date < DateTime.Now )
                return ActivationResult.ExpiredCode;

            EntryPointBase.Options.IsActivated = true;

            return ActivationResult.Success;
        }

        private string Sha1( string text )
        {
            var encoding = Encoding.GetEncoding( "ISO-8859-1" );
            var targetBytes = encoding.GetBytes( text );

            var cryptoProvider = new SHA1CryptoServiceProvider();
            var correctHash = cryptoProvider.ComputeHash( targetBytes );

            // BitConverter gives pairs such as AB-CD. Dashes are removed and letters lowered,
            // giving 40 hex characters.
            return BitConverter.ToString( correctHash ).Replace( "-", string.Empty ).ToLower();
        }
    }
}
