/*
 * Abstract base for a named document language that keeps a service provider from Initialize until
 * Dispose. The name is fixed at construction. ToString shows DisplayName, which falls back to Name
 * unless a subclass overrides it. IDisposable.Dispose forwards to the protected virtual Dispose.
 */
using System;
using System.CodeDom.Compiler;

using Shove;

using System.Windows.Forms;
using System.ComponentModel.Design;


namespace SolteVex
{
    public abstract class DocumentLanguage : IDisposable
    {
        IServiceProvider _serviceProvider;
        string _name;


        protected DocumentLanguage(string name)
        {
            // A null or empty name throws, so Name is never empty.
            if (name == null || name.Length == 0)
                throw new ArgumentException();

            _name = name;
        }



        public virtual void Initialize(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }


        protected virtual void Dispose()
        {
            // Afterwards ServiceProvider returns null until Initialize is called again.
            _serviceProvider = null;
        }

        public override string ToString()
        {
            return this.DisplayName;
        }

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            this.Dispose();
        }

        #endregion


        public virtual string DisplayName
        {
            get { return this.Name; }
        }


        public string Name
        {
            get { return _name; }
        }


        protected IServiceProvider ServiceProvider
        {
            get { return _serviceProvider; }
        }
    }
}
