/*
 * Declares LogMessageType, which the reclamation code passes to log.Add to classify messages, and
 * State, a list of named states.
 */
namespace CheckGemaStatements
{
	public enum LogMessageType
	{
		InvalidInputData,
		ReadData,
		Internal,
		ProgramStart,
		WriteData,
		Usage
	}

	public enum State
	{
		State_Init,                       
		State_SelectConcertlistImporter,
		State_ImportConcertlists,         
		State_GemaStatements,             
		State_ConfigureCheck,        
		State_ExportForeignReportedShows,            
		State_CheckFinished,
		State_DisplayConcertsOfArtist,
		State_Match
	}
}
