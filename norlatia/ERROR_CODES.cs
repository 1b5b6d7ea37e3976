using System;

namespace norlatia
{
    /// <summary>
    /// Enums der Fehlercodes
    /// </summary>
    public enum ERROR_CODES
    {
        /// <summary>
        /// Kein Fehler
        /// </summary>
        ERR_NO_ERR,

        /// <summary>
        /// Fehler : Variable kann nicht zum Variablenspeicher der Steuerung zugewiesen werden Bit.
        /// </summary>
        ERR_VAR_TYPE_BIT,

        /// <summary>
        /// Fehler : Variable kann nicht zum Variablenspeicher der Steuerung zugewiesen werden Int.
        /// </summary>
        ERR_VAR_TYPE_INT,

        /// <summary>
        /// Fehler : Variable kann nicht zum Variablenspeicher der Steuerung zugewiesen werden("E-...")
        /// </summary>
        ERR_IO_TYPE_IN,

        /// <summary>
        /// Fehler : Variable kann nicht zum Variablenspeicher der Steuerung zugewiesen werden("A-...")
        /// </summary>
        ERR_IO_TYPE_OUT,

        /// <summary>
        /// Fehler : Variable Klemmenakzeptanz
        /// </summary>
        ERR_NO_ASSIGNED,

        /// <summary>
        /// Fehler : Variable doppelt f𲲠Serialisierung
        /// </summary>
        ERR_DUPLI_S_NO,

        /// <summary>
        /// Fehler : Variable behandelt f𲲠Serialisierung
        /// </summary>
        ERR_OUT_S_NO,

        /// <summary>
        /// Fehler : Variabletyp muss Array sein.
        /// </summary>
        ERR_VAR_TYPE_ARY
    }
}
