/*
 * Singleton component holding only fields: file name, output path, index and a text builder.
 */
using System.Text;
using UnityEngine;

public class LogSaver : MonoSingleton<LogSaver>
{
	private string fileName;
	private string outputPath;

	private int index = 0;

	private StringBuilder builder = new StringBuilder();
}
