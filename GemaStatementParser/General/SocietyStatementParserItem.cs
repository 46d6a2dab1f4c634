/*
 * Reads a statement file into memory as text lines and picks parsers for it by asking every
 * ISocietyStatementParser type in the executing assembly whether it accepts those lines. Create is
 * the entry point: it builds the item, reads the file, and probes parsers only if reading
 * succeeded. Parse then runs the selected candidate over the same lines and adds its output to
 * ResultSet. The private _rows list is the state shared between ReadFile, GetAppropriateParser and
 * Parse. SelectedParserIndex links the candidate list to Parser, ResultStatus and Parse.
 */
using GalsaLin;
using GalsaLin.Logging;
using BelnoLin;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace GemaStatementParser.General
{
  public class SocietyStatementParserItem
  {
    private SocietyStatementParserItem(string fullFilename, Log log)
    {
      FullFilename = fullFilename;
      Log = log;

      // -1 means no parser is chosen yet: ResultStatus reports "Parser unavailable" and Parse does
      // nothing until a valid index is set.
      SelectedParserIndex = -1;
      ResultSet = new ItemBaseDatastore(); 
    }

    public string FullFilename { get; private set; }
    public int SelectedParserIndex { get; set; }
    internal List<ISocietyStatementParser> PossibleParser { get; set; }
    /// <summary>
    /// Yields null while no index is chosen or when the candidate list was never built, for example
    /// after a failed read.
    /// </summary>
    internal ISocietyStatementParser Parser => SelectedParserIndex >= 0 ? PossibleParser?[SelectedParserIndex] : null;
    public ItemBaseDatastore ResultSet { get; set; }
    public Log Log { get; private set; }

    public string ResultStatus
    {
      get
      {
        // A failed read leaves PossibleParser null, and zero or several matches leave the index at
        // -1; each case falls back to the fixed text.
        if (PossibleParser == null || PossibleParser.Count == 0 || SelectedParserIndex < 0 || SelectedParserIndex >= PossibleParser.Count)
          return "Parser unavailable";

        return PossibleParser[SelectedParserIndex].ResultStatus(ResultSet);
      }
    }

    // Factory
    public static SocietyStatementParserItem Create(string fileName, Log log)
    {
      var item = new SocietyStatementParserItem(fileName, log);

      // On a read failure the item is still returned, with the error already written to its log
      // and no candidate list.
      if (item.ReadFile())
        item.GetAppropriateParser();

      return item;
    }

    internal void Parse(BackgroundWorker worker = null)
    {
      if (SelectedParserIndex >= 0 && SelectedParserIndex < PossibleParser.Count)
      {
        var Parser = PossibleParser[SelectedParserIndex];

        Log.Add($"Start parsing file [{FullFilename}] with parser [{Parser.Name}].", 
                EnumLogLevel.Info, 
                LogMsgType.Progress);

        // The parser receives the raw lines kept by ReadFile; a null result leaves ResultSet
        // unchanged.
        var items = Parser.Do(_rows, Log, worker);
        if (items != null)
          ResultSet.Add(items);

        Log.Add($"Finished parsing file [{FullFilename}] with parser [{Parser.Name}].", 
                EnumLogLevel.Info, 
                LogMsgType.Progress);
      }

    }

    #region Private

    private void GetAppropriateParser()
    {
      PossibleParser = new List<ISocietyStatementParser>();

      // Each implementing type is instantiated with its parameterless constructor and asked
      // through CanYou whether it recognizes the lines; a type that throws while being created or
      // probed is logged as a warning and skipped.
      var typesList = Plugins.GetInterfaceImplementingTypes(Assembly.GetExecutingAssembly(), typeof(ISocietyStatementParser));
      foreach (var ty in typesList)
      {
        try
        {
          var parser = Activator.CreateInstance(ty) as ISocietyStatementParser;

          if (parser?.CanYou(_rows, Log) == true)
            PossibleParser.Add(parser);
        }
        catch (Exception ex)
        {
          Log.Add($"Unable to load parser [{ty.Name}]: {ex.GetBaseException().Message}", 
                  EnumLogLevel.Warning, 
                  LogMsgType.Internal);
          continue;
        }
      }

      // Only a single unambiguous match is selected automatically; with none or several the index
      // stays -1 for the caller to set.
      if (PossibleParser.Count == 1)
        SelectedParserIndex = 0;
    }

    private bool ReadFile()
    {
      _rows = new List<string>();

      try
      {
        Log.Add($"Start reading file [{FullFilename}]", 
                EnumLogLevel.Info, 
                LogMsgType.Progress);

        // Registering the code-pages provider makes code page 1252 available on .NET Core and
        // later, where GetEncoding(1252) otherwise throws.
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        using (var sr = new StreamReader(FullFilename, System.Text.Encoding.GetEncoding(1252)))
        {
          string line;
          while ((line = sr.ReadLine()) != null)
          {
            _rows.Add(line);
          }
        }

        Log.Add($"Finished reading file [{FullFilename}]", 
                EnumLogLevel.Info, 
                LogMsgType.Progress);
      }
      catch (Exception ex)
      {
        Log.Add($"Society Statement Parser is unable to read file [{FullFilename}]: {ex.GetBaseException().Message}",  
                EnumLogLevel.Error, 
                LogMsgType.ReadData);
        // Failure is signalled to Create by the false return, which then skips parser probing.
        _rows = null;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Lines of the file in order, filled by ReadFile and passed to CanYou and Do.
    /// </summary>
    List<string> _rows; 

    #endregion
  }
}
