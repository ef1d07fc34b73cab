using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using was.core.common;
using was.core.common.framework;
using was.optionsengine;

/// <summary>
/// Описывает элемент работы по копированию аудиофайлов
/// </summary>
class CopyWorker : CollectionOperationWorker<VoiceMemoGroup>
{
	#region Properties

	/// <summary>
	/// Количество аудиофайлов в очереди на копирование
	/// </summary>
	public Int32 TotalCount { get; private set; }
	

	/// <summary>
	/// Количество аудиофайлов, которые уже скопированы в текущем пакете
	/// </summary>
	public Int32 CopiedCount { get; private set; }

	/// <summary>
	/// Путь назначения копирования
	/// </summary>
	public String DestinationRoot { get; private set; }
	#endregion

	#region Constructors

	/// <summary>
	/// Создает новый экземпляр класса.
	/// </summary>
	/// <param name="aPackage">Пакет для обработки</param>
	internal CopyWorker( IEnumerable<VoiceMemoGroup> aPackage)
	{
		ItemsToWork = new Queue<VoiceMemoGroup>( aPackage );
		// TotalCount counts recordings, not groups; for example, groups of 3 and 2 recordings give
		// 5. The package is enumerated twice, once here and once for the queue.
		TotalCount = aPackage.Sum( p => p.Items.Count );
		CopiedCount = 0;
	}
	#endregion

	/// <summary>
	/// Копирует все аудиофайлы пакета в указанную директорию.
	/// </summary>
	/// <param name="aDestinationPath">Путь назначения.</param>
	/// <param name="aCopyTracksToFolders">Создавать поддиректорию для каждой группы.</param>
	internal async Task CopyAllAsync( String aDestinationPath, Boolean aCopyTracksToFolders = true )
	{
		// Если задан несуществующий путь 
		if ( !Directory.Exists( aDestinationPath ) )
		{
			try
			{
				// Создаем директорию
				Directory.CreateDirectory( aDestinationPath );
			}
			catch ( Exception )
			{
				// If the folder cannot be created, the batch ends at once and is reported as
				// stopped, so listeners hear that it ended.
				OnAllCopyingComplete( this, new CopyEventArgs() { CopyStatus = ECopyStatus.WCS_COPY_STOPED } );
				return;
			}
		}

		// Запоминаем путь назначения
		DestinationRoot = aDestinationPath;
		// A blank destination sets StopOperation at once, so the loop is skipped and completion is
		// reported as stopped.
		StopOperation = String.IsNullOrWhiteSpace( aDestinationPath );

		{
			String groupFolder = String.Empty;
			while ( ItemsToWork.Count > 0 && !StopOperation )
			{
				var group = ItemsToWork.Dequeue();
				if ( group == null )
					continue;
				// То создаем поддиректорию для каждого трека
				if ( aCopyTracksToFolders )
				{
					groupFolder = Path.Combine( aDestinationPath, FileSystemUtilities.GetSafeFileName( group.Name ) );
					if ( !Directory.Exists( groupFolder ) )
					{
						try
						{
							Directory.CreateDirectory( groupFolder );
						}
						catch ( Exception )
						{
							// When a group's folder cannot be created, its recordings are still
							// counted as processed so progress keeps moving, but no per-file
							// events are raised for them.
							CopiedCount += group.Items.Count;
							continue;
						}
					}
				}
				else
				{
					groupFolder = aDestinationPath;
				}
				foreach ( VoiceMemo memo in group )
				{
					// The count rises before the copy is attempted, so it includes failed and
					// cancelled files.
					CopiedCount++;
					var title = FileSystemUtilities.GetSafeFileName( memo.Name ) + Path.GetExtension( memo.Path );
					// При отключенной опции "Заменять при повторном копировании"
					if ( !OptionsEngine.ReplaceOnCopyIfPresent )
					{
						// получаем уникальное имя файла
						title = FileSystemUtilities.GetUniqueSafeFileName( title, groupFolder );
					}

					CopyEventArgs startArgs = new CopyEventArgs() { OperationType = ECollectionOperationType.WSCO_ITUNES_COPY, Title = title };
					OnCopyTrackStart( this, startArgs );
					if ( startArgs.ShouldCancel )
					{
						// Cancelling from the start event stops this group and every group still
						// queued.
						StopOperation = true;
						break;
					}

					// копируем файл
					using ( MemoryStream recordingData = await RecordingReader.GetRecordingDataAsync( memo ) )
					{
						// Missing or empty data is reported as a failure, and no file is written.
						if ( recordingData == null || recordingData.Length == 0 )
						{
							OnCopyTrackComplete( this, new CopyEventArgs() { CopyStatus = ECopyStatus.WCS_COPY_FAILED } );
						}
						else
						{
							String path = Path.Combine( groupFolder, title );
							try
							{
								using ( var f = new FileStream( path, FileMode.Create, FileAccess.Write, FileShare.Read ) )
								{
									recordingData.WriteTo( f );
								}
								// A completion event is raised only when the file exists after
								// writing. It carries the destination path.
								if ( File.Exists( path ) )
								{
									if ( memo.Date != default( DateTime ) )
										File.SetCreationTime( path, memo.Date );
									OnCopyTrackComplete( this, new CopyEventArgs() { CopyStatus = ECopyStatus.WCS_COPY_COMPLETE, DestinationPath = path } );
								}
								else
								{
									OnCopyTrackComplete( this, new CopyEventArgs() { CopyStatus = ECopyStatus.WCS_COPY_FAILED } );
								}
							}
							catch ( Exception )
							{
								OnCopyTrackComplete( this, new CopyEventArgs() { CopyStatus = ECopyStatus.WCS_COPY_FAILED } );
							}
						}
					}
				}
			}
			// The count is forced to the total so progress ends full even after a stop or after
			// skipped items.
			CopiedCount = TotalCount;
			OnAllCopyingComplete( this, new CopyEventArgs() { CopyStatus = StopOperation ? ECopyStatus.WCS_COPY_STOPED : ECopyStatus.WCS_COPY_COMPLETE } );
		}
	}
}
