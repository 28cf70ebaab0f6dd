/*
 * Puts a loaded texture, or a sprite cut from it, into a component field found by name through
 * reflection, or clears that field. The field may hold a single Texture or Sprite, an array of
 * them, or a List of them. For arrays and lists, only the indexes flagged true in
 * PositionsInCollection are written, and a collection shorter than the flag list is grown first.
 * Setting assigns the texture first, then gets sprites from
 * EntryPointBase.ResourcesLoader.ExtractSprites and picks one by SpriteName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Assets.CyneTec.Unity3D.Application;


namespace Assets.CyneTec.Unity3D.Pages.ResourcesLoader
{
    public class ReflectionLoader : MonoBehaviour
    {
        /// <summary>
        /// Nulls a single Texture or Sprite field, then calls all four collection helpers with
        /// null. Each helper checks the field type itself, so at most the matching one acts and
        /// writes null into the flagged slots.
        /// </summary>
        public static void ResetImageWithReflection(ObjectToAttach objectToAttach)
        {
            var component = objectToAttach.Component;
            var field = component.GetType().GetField(objectToAttach.FieldName,
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (typeof(Texture).IsAssignableFrom(field.FieldType) || typeof(Sprite).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(component, null);
            }


            LoadArrayOfImages<Texture>(field, objectToAttach, component, null);
            LoadListOfImages<Texture>(field, objectToAttach, component, null);
            LoadArrayOfImages<Sprite>(field, objectToAttach, component, null);
            LoadListOfImages<Sprite>(field, objectToAttach, component, null);
        }
        
        /// <summary>
        /// Texture-typed fields get LoadedTexture directly. Sprite-typed fields get the sprite
        /// whose name equals SpriteName, taken from the sprites extracted for
        /// currentImageObject.Path.
        /// </summary>
        public static void SetImageWithReflection(ObjectToAttach objectToAttach, AssetToLoad currentImageObject)
        {
            var component = objectToAttach.Component;
            var field = component.GetType().GetField(objectToAttach.FieldName,
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (typeof(Texture).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(component, currentImageObject.LoadedTexture);
            }

            LoadArrayOfImages<Texture>(field, objectToAttach, component, currentImageObject.LoadedTexture);
            LoadListOfImages<Texture>(field, objectToAttach, component, currentImageObject.LoadedTexture);

            // A Sprite field is not Texture-compatible, so the texture steps above leave it alone
            // and it is filled only in this branch.
            if (typeof(Sprite).IsAssignableFrom(field.FieldType) ||
                typeof(Sprite[]).IsAssignableFrom(field.FieldType) ||
                typeof(List<Sprite>).IsAssignableFrom(field.FieldType)
            )
            {
                // The cast requires LoadedTexture to be a Texture2D. With ResourcesLoaderBytes the
                // list is cached per path, so a second call for the same path returns the same
                // sprite objects.
                var sprites = EntryPointBase.ResourcesLoader.ExtractSprites(currentImageObject.Path,
                    (Texture2D) currentImageObject.LoadedTexture);

                // Find returns null when no sprite has that name, and that null is then written
                // into the field or the flagged slots.
                var spriteNeeded = sprites.Find(x => x.name.Equals(objectToAttach.SpriteName));

                if (typeof(Sprite).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(component, spriteNeeded);
                }

                LoadListOfImages(field, objectToAttach, component, spriteNeeded);
                LoadArrayOfImages(field, objectToAttach, component, spriteNeeded);
            }
        }

        private static void LoadListOfImages<T>(FieldInfo field, ObjectToAttach objectToAttach, Component component,
            T image)
        {
            // The check passes only when the field's declared type is List<T> or derives from it,
            // so a Sprite list ignores the Texture calls.
            if (typeof(List<T>).IsAssignableFrom(field.FieldType)
                && objectToAttach.FieldName.Equals(field.Name))
            {
                var mList = (List<T>) field.GetValue(component);
                // Example: 2 entries and 5 flags means 3 default entries are appended, giving 5.
                if (mList.Count < objectToAttach.PositionsInCollection.Count)
                {
                    // A list that is too short is extended, so existing entries are kept.
                    mList.AddRange(new T[objectToAttach.PositionsInCollection.Count - mList.Count]);
                } 
                // Entries past the end of the flag list are never touched. With flags [false,
                // true, true], only indexes 1 and 2 receive the image.
                for (var i = 0; i < objectToAttach.PositionsInCollection.Count; i++)
                {
                    if (objectToAttach.PositionsInCollection[i])
                    {
                        mList[i] = image;
                    }
                }

                field.SetValue(component, mList);
            }
        }

        private static void LoadArrayOfImages<T>(FieldInfo field, ObjectToAttach objectToAttach, Component component,
            T image)
        {
            if (typeof(T[]).IsAssignableFrom(field.FieldType)
                && objectToAttach.FieldName.Equals(field.Name))
            {
                // An array field of the wrong element type fails the check above, so this cast
                // only runs on a matching T[].
                var mArray = (T[])field.GetValue(component);
                // A too-short array is extended the same way, keeping the old elements.
                if (mArray.Length < objectToAttach.PositionsInCollection.Count)
                {
                    // Array.Resize allocates a new array, so the field only sees it once SetValue
                    // below writes it back.
                    Array.Resize(ref mArray, objectToAttach.PositionsInCollection.Count);
                } 
                for (var i = 0; i < objectToAttach.PositionsInCollection.Count; i++)
                {
                    if (objectToAttach.PositionsInCollection[i])
                    {
                        mArray[i] = image;
                    }
                }

                field.SetValue(component, mArray);
            }
        }
    }
}
