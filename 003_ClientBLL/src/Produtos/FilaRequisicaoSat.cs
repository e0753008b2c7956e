/*
 * Serialises requests by thread id through one process-wide FIFO queue. A caller enqueues its id
 * with EntrarNaFila, then blocks in AguardaMinhaVez or AguardaMinhaVezNew until its id reaches the
 * head. After doing its work it calls SairDaFila to pop itself so the next id can proceed. Both
 * waiting methods poll the head every 100 ms and give up after a timeout, recording the abandoned
 * id in ListOfThreadsToRemove instead of taking it out of the queue.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Client.Common.Interfaces;
using MidaZa.Domain.Interfaces;

namespace Client.BLL.Produtos
{
  public static class FilaRequisicaoSat
  {

    #region Métodos

    private static List<string> listOfThreadsToRemove;

    public static List<string> ListOfThreadsToRemove
    {
      get
      {
        listOfThreadsToRemove = listOfThreadsToRemove == null ? new List<string>() : listOfThreadsToRemove;
        return listOfThreadsToRemove;
      }
    }

    private static ConcurrentQueue<string> queue;

    public static ConcurrentQueue<string> Queue
    {
      get
      {
        queue = queue == null ? new ConcurrentQueue<string>() : queue;
        return queue;
      }
    }

    /// <summary>
    /// Returns true once the head equals threadId, false at once if the queue is empty, and false
    /// after timeOut seconds otherwise. The first pass only logs and skips the timeout check. With
    /// timeOut 10 and another id at the head, the loop ends on the first check where the truncated
    /// elapsed time reaches 10, about 10 to 10.1 seconds after entry.
    /// </summary>
    public static bool AguardaMinhaVez(string threadId, ILoggerAdapter logger, int timeOut = 10)
    {
      var now = DateTime.Now;
      var firstIteration = true;
      string currentThreadId;

      while (true)
      {
        var hasItem = Queue.TryPeek(out currentThreadId);

        if (!hasItem) return false;
        
        if (currentThreadId == threadId)
        {
          return true;
        }

        System.Threading.Thread.Sleep(100);

        if (firstIteration)
        {
          firstIteration = false;
          logger?.LogAsInformation("Aguardando finalização solicitação anterior", $"Transação atual {threadId} Transação anterior {currentThreadId}");
        }

        else if (Math.Truncate((DateTime.Now - now).TotalSeconds) >= timeOut)
          break;
      }

      ListOfThreadsToRemove.Add(threadId);

      logger?.LogAsInformation("Desistindo por TimeOut", $"Transação atual {threadId} Transação anterior {currentThreadId}");
      return false;
    }

    /// <summary>
    /// Runs the same loop as AguardaMinhaVez but logs through IScoppedLoggerClient without a null
    /// check, so logger must be non-null here.
    /// </summary>
    public static bool AguardaMinhaVezNew(string threadId, IScoppedLoggerClient logger, int timeOut = 10)
    {
      var now = DateTime.Now;
      var firstIteration = true;
      string currentThreadId;

      while (true)
      {
        var hasItem = Queue.TryPeek(out currentThreadId);

        if (!hasItem) return false;

        if (currentThreadId == threadId)
          return true;

        System.Threading.Thread.Sleep(100);

        if (firstIteration)
        {
          firstIteration = false;
          logger.LogInformation("Aguardando finalização solicitação anterior", new object[] { $"Transação atual {threadId} Transação anterior {currentThreadId}" });
        }

        else if (Math.Truncate((DateTime.Now - now).TotalSeconds) >= timeOut)
          break;
      }

      ListOfThreadsToRemove.Add(threadId);

      logger.LogInformation("Desistindo por TimeOut", new object[] { $"Transação atual {threadId} Transação anterior {currentThreadId}" });
      return false;
    }

    public static void EntrarNaFila(string sThreadID)
    {
      Queue.Enqueue(sThreadID);
    }

    /// <summary>
    /// Dequeues only when threadId is at the head. For any other id, or on an empty queue, the
    /// queue is left unchanged.
    /// </summary>
    public static void SairDaFila(string threadId)
    {
      Queue.TryPeek(out var currentThreadId);

      if (currentThreadId == threadId)
      {
        Queue.TryDequeue(out var removeedThreadId);
      }
    }
    
    #endregion
  }
}
