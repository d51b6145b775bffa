/*
 * Holds the name of the message parameter that carries module settings.
 */
using System;

namespace MainNamespace.GlobalSetting
{
    class AlertNursesDef
    {
        /// <summary>
        /// Параметр настроя
        /// </summary>
        public const String SETTING_PARAM_NAME = "setting";
    }
}
