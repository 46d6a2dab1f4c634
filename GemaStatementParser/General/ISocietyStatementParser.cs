/*
 * Contract for a statement converter: CanYou tests whether raw rows fit its format, Do builds
 * items from them, and ResultStatus summarises stored results.
 */
using GalsaLin.Logging;
using BelnoLin;
using System.Collections.Generic;
using System.ComponentModel;

namespace GemaStatementParser.General
{
    interface ISocietyStatementParser
    {
        string Name { get; }

        string Description { get; }
        
        bool? CanYou(List<string> rows, Log log);

        List<ItemBase> Do(List<string> rows, Log log, BackgroundWorker worker = null);

        string ResultStatus(ItemBaseDatastore datastore);
    }
}
