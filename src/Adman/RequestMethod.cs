/*
 * Fixed set of request methods whose shared instances print as lowercase method names.
 */
using System;

namespace Adman
{
	public class RequestMethod
	{
        public static readonly RequestMethod GET = new RequestMethod("get");
        public static readonly RequestMethod POST = new RequestMethod("post");

        private readonly string id;

        /// <summary>
        /// Private constructor keeps GET and POST as the only instances, so they can be compared by
        /// reference.
        /// </summary>
        private RequestMethod(string id)
        {
            this.id = id;
        }
        
        public override String ToString()
        {
            return id;
        }
    }
}
