/*
 * Progress of a translation run, bound at construction to its translator, with a percentage pushed
 * in from outside.
 */
using Draverio.Common;
using Draverio.Common.Translators;

namespace Draverio.Core.Progresses
{
    public class TranslatorProgress : IProjectWritableProgress
    {
        /// <summary>
        /// Fixed once constructed, since the property has no setter.
        /// </summary>
        private IOtherCorpoTranslator translator;
        private double value;

        public TranslatorProgress(IOtherCorpoTranslator _translator)
        {
            translator = _translator;
            value = 0;
        }

        public override string ToString()
        {
            return Common.Properties.Resources.Message_Translating;
        }

        public IOtherCorpoTranslator Translator
        {
            get
            {
                return translator;
            }
        }

        public double Value
        {
            get
            {
                return value;
            }
            set
            {
                // The setter's value keyword is the new value, which is passed on to SetValue to
                // write the field.
                SetValue(value);
            }
        }

        public double GetValue()
        {
            return value;
        }

        public void SetValue(double _value)
        {
            value = _value;
        }
    }
}
