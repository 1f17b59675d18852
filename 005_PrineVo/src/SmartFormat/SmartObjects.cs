using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SmartFormat
{
    /// <summary>
    /// This class implements IList and can hold a list of objects.
    /// Use this class to send a list of objects to Smart.Format.
    /// </summary>
    public class SmartObjects : List<object>
    {
        /// <summary>
        /// The default constructor.
        /// Use the <see cref="AddRange"/> or <see cref="Add"/> methods to add objects.
        /// </summary>
        public SmartObjects()
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="SmartObjects"/> and assigns it with a list of objects.
        /// </summary>  
        /// <param name="objList">The objects that should be assigned.</param> 
        public SmartObjects(IEnumerable<object> objList)
        {
            // Goes through the checked AddRange below, so nesting is rejected here too.
            this.AddRange(objList);
        }

        /// <summary>
        /// Adds an object to the collection of objects.
        /// </summary>
        public new void Add(object obj)
        {
            // Check the argument
            if (obj == null) throw new ArgumentNullException("obj must not be null.", "obj");
            // A SmartObjects cannot hold another SmartObjects. These checks hide List.Add, so
            // calls made through List<object> or IList skip them.
            if (obj is SmartObjects) throw new ArgumentException("Objects of type 'SmartObjects' cannot be nested.", "obj");

            // Add the object
            base.Add(obj);
        }


        /// <summary>
        /// Adds a range of objects to the collection of objects.
        /// </summary>
        public new void AddRange(IEnumerable<object> objList)
        {
            // Check the argument
            if (objList == null) throw new ArgumentNullException("'objList' must not be null.", "objList");

            // Check the contents of the argument - Are there nested SmartObjects?
            var objectArray = objList.ToArray();
            // The whole input is checked before anything is added, so a rejected call leaves the
            // list unchanged. ToArray reads the source only once.
            if (objectArray.Any(o => o is SmartObjects)) throw new ArgumentException("Objects of type 'SmartObjects' cannot be nested. At least one object in the argument list has type 'SmartObjects'.", "objList");

            // Add the objects
            base.AddRange(objectArray);
        }

    }
}
