/*
 * Turns loosely filled parameter records into identified values, loads each parameter's value
 * table from the core service into the session cache, and rates values against those tables.
 * FirstStageCommon sorts inputs by which fields are set, sends one batched core request per group
 * through the shared DP service, and writes each answer back into the result slot it came from.
 * The cache methods then request table data for the collected ids and pass each table through
 * AggregateValTabData before storing it. FinalStage reads the cached table units, scores each
 * parameter as below, within or above its bounds, and asks the core for graphs that link it to
 * fixed pair constants. Init must set DP before any method here that calls the core.
 */
using EvlaVo.Cache;
using EvlaVo.Cache.Models;
using EvlaVo.Consts;
using EvlaVo.Interface;
using EvlaVo.Interface.DataProviderLegacy;
using EvlaVo.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using UMKBCoreAPI.Models.Api.Requests.Shared;
using UMKBCoreAPI.Models.Api.Responses.Anj;
using UMKBCoreAPI.Models.Api.Responses.Pars;
using UMKBCoreAPI.Models.Api.Responses.Umkb;
using UMKBCoreAPI.Models.Api.Responses.UttConsts;
using UMKBCoreAPI.Models.DataBase;

namespace EvlaVo.MethodsLib
{
    public static class ParametricDataPocessing
    {
		public static IKeyProvider KeyProvider { get; set; }

		/// <summary>
		/// Runs once before the class is first used, so KeyProvider starts as an HCKeyProvider
		/// unless a caller replaces it.
		/// </summary>
		static ParametricDataPocessing()
        {
            KeyProvider = new HCKeyProvider();
        }

		/// <summary>
		/// Метод инициализации главного параметра
		/// </summary>
		/// <param name="umkbDataProvider">Интерфейс доступа к ядру</param>
		public static void Init(IService umkbDataProvider)
        {
            DP = umkbDataProvider;
        }

		/// <summary>
		/// Shared core service used by every request in this class; it stays null until Init is
		/// called.
		/// </summary>
		public static IService DP;

		#region Обработка параметров и конвертация в универсальный формат

		/// <summary>
		/// Метод группирует данные по параметрам и передает их на обработку в ядерные методы
		/// </summary>
		/// <param name="ParamData">Входные параметры - значения</param>
		public static List<ParamDataResult> FirstStageCommon(List<ParamData> ParamData)
        {
            // One result slot per input, in input order; a null input list gives an empty result.
            var MyParamData = new List<ParamDataResult>(ParamData?.Count ?? 0);
            var meaningObjectsDict = new Dictionary<int, ParamData>();

            // Each index list holds input positions and the text list beside it holds the matching
            // texts in the same order, so the i-th core answer belongs to position indexList[i].
            var IndexesOnlyUID = new List<int>();
            var UidOnly = new List<string>();

            var DetailIndexList = new List<int>();
            var Details = new List<string>();

            var Valuenames = new List<string>();

            var IndexesRawOnly = new List<int>();
            var RawOnly = new List<string>();

            if (ParamData != null)
            {
                int itter = 0;


                foreach (var paramData in ParamData)
                {
					// A placeholder goes in first so every input owns a slot even when it fits no
					// group or its request fails; inputs whose IdParam is already set join no
					// group and keep this placeholder.
					MyParamData.Add(new ParamDataResult());
					paramData._innerId = itter;
					meaningObjectsDict.Add(itter, paramData);
                    // Grouping: with no IdParam and no name, a non-empty Text goes to raw
                    // extraction; a name plus detail goes to the detail group; a name alone goes
                    // to concept search; an input with none of these is skipped.
                    if (paramData.IdParam == default)
                    {
                        if (string.IsNullOrEmpty(paramData.NameParam))
                        {
                            if (!string.IsNullOrEmpty(paramData.Text))
                            {
                                IndexesRawOnly.Add(itter);
                                RawOnly.Add(paramData.Text);
                            }
                        }
                        else if(!string.IsNullOrEmpty(paramData.NameParam))
                        {
                            // With a detail present, the name is sent for concept search and the
                            // detail for value/unit extraction. Both texts take the same position
                            // in their lists, so the two answers are paired by position.
                            if (paramData.DetailParam != null)
                            {
                                Valuenames.Add(paramData.NameParam);

                                DetailIndexList.Add(itter);
                                Details.Add(paramData.DetailParam);

                            }
                            else
                            {
                                IndexesOnlyUID.Add(itter);
                                UidOnly.Add(paramData.NameParam);
                            }
                        }
                    }
                    itter++;
				}


                /*вызов метода на получение параметров из текста*/
				if (RawOnly.Count > 0)
                {

                    // Raw texts are sent in one MeaningObjects call; Wait blocks the thread until
                    // the core answers.
                    var response_1RawOnly = DP.MeaningObjectsAsync(new RequestApiMeaningObjects() { Texts = RawOnly, Method = 15158 });
                    response_1RawOnly.Wait();
                    // Only code "200" is accepted; on any other answer the raw slots keep their
                    // placeholders.
                    if (response_1RawOnly.Result != null && response_1RawOnly.Result.Alert.Code == "200")
                    {
                        if (response_1RawOnly.Result.Result.Count > 0)
                        {
                            int rawIter = 0;
                            foreach (var AnsRes in response_1RawOnly.Result.Result)
                            {
                                var PDR = new ParamDataResult();
                                // An answer needs at least two entries, and only the second one's
                                // meaning objects are read: level 820 gives id and name, level 32
                                // a number, level 190 a unit id. When several objects share a
                                // level the last one wins, and a number that fails to parse leaves
                                // Value at its default.
                                if(AnsRes != null && AnsRes.Count > 1)
                                {
									foreach (var Temp in AnsRes[1].MeaningObject)
									{

										if (Temp.Level == 820)
										{
											PDR.IdParam = IdConverter.BigToLongUid(Temp.Id);
											PDR.NameParam = Temp.Name;
										}
										if (Temp.Level == 32)
										{
											if (double.TryParse(Temp.Val, out double value))
												PDR.Value = value;
										}
										if (Temp.Level == 190)
										{
											PDR.IdUnit = IdConverter.BigToLongUid(Temp.Id);
										}
									}
								}
                                else
                                {
                                    // -2 marks a text the core found nothing in. The slot still
                                    // gets a result, so positions stay aligned.
                                    PDR.status = -2;
                                }
                                // Answers must come back one per sent text in the same order,
                                // since rawIter turns answer order into the input position.
                                MyParamData[IndexesRawOnly[rawIter]] = PDR;
                                rawIter++;
                            }
                            
                        }

                    }

                }
                /*вызов метода на получение анализов из UID основанных на полном семантическом портрете*/
				if (UidOnly.Count > 0)
				{
					// Concept search over the listed libraries; only the first match of each
					// answer is used.
					var response_2UidOnly = DP.SearchConceptListAsync(new RequestApiSearchConceptList()
					{
						Chain = 2,
						Deep = 2,
						Greedy = 3,
						Libs = new HashSet<ushort>() { 44, 57, 11, 78 },
						Linguistics = 0,
						Secondary = 0,
						Texts = UidOnly
					});
					response_2UidOnly.Wait();
					if (response_2UidOnly.Result.Alert.Code == "200")
					{

						var uidIter = 0;
						foreach (var Answers in response_2UidOnly.Result.Result)
						{
							if (Answers != null && Answers.Count > 0)
							{
								// Global ids pack concept id and library as Id * 10000 + Lib, so
								// Id 512 in library 44 gives 5120044; CheckParametricData reads
								// the library back with id % 10000.
								MyParamData[IndexesOnlyUID[uidIter]] = new ParamDataResult()
								{
									NameParam = Answers[0].Name,
									IdParam = Answers[0].Id * 10000 + Answers[0].Lib
								};
							}
							else
							{
								// -4 marks a name the concept search found nothing for.
								MyParamData[IndexesOnlyUID[uidIter]] = new ParamDataResult()
								{
									status = -4,
								};
							}
							uidIter++;

						}

					}
				}
                /*вызов метода получения анализов из значений которые содержат в себе описание значения*/
                if (Details.Count > 0)
                {
                    // Both requests start before either Wait, so the name search and the detail
                    // extraction run at the same time; answers of both are paired by the shared
                    // position detailIter.
                    var response_1Details = DP.SearchConceptListAsync(new RequestApiSearchConceptList()
                    {
                        Chain = 2,
                        Deep = 2,
                        Greedy = 3,
                        Libs = new HashSet<ushort>() { 44, 57, 11, 78 },
                        Linguistics = 0,
                        Secondary = 0,
                        Texts = Valuenames
                    });
					var response_2Details = DP.MeaningObjectsAsync(new RequestApiMeaningObjects() { Texts = Details, Method = 500 });
					response_2Details.Wait();
					response_1Details.Wait();
					// Both answers must exist and the concept search must report "200"; otherwise
					// the detail slots keep their placeholders.
					if (response_1Details.Result.Alert.Code == "200" && response_2Details.Result != null)
                    {
						int detailIter = 0;
						foreach (var Answers in response_1Details.Result.Result)
						{
							ParamDataResult PDR = new ParamDataResult();
							// Value and unit are read only when a concept was found; without one
							// an empty result is still written so positions stay aligned.
							if (Answers != null && Answers.Count > 0)
							{
								{
									PDR.NameParam = Answers[0].Name;
									PDR.IdParam = Answers[0].Id * 10000 + Answers[0].Lib;
									// The detail answer needs at least two entries with a non-null
									// MeaningObject list in the second; levels 32 and 190 are read
									// as in the raw branch.
									if (response_2Details.Result.Result[detailIter] != null && response_2Details.Result.Result[detailIter].Count > 1 && response_2Details.Result.Result[detailIter][1].MeaningObject != null)
										foreach (var Temp in response_2Details.Result.Result[detailIter][1].MeaningObject)
										{
											if (Temp.Level == 32)
											{
												if (double.TryParse(Temp.Val, out double value))
													PDR.Value = value;
											}
											if (Temp.Level == 190)
											{
												PDR.IdUnit = IdConverter.BigToLongUid(Temp.Id);
											}
										}
								}
							}
							
							MyParamData[DetailIndexList[detailIter]] = PDR;
							detailIter++;
						}

					}
                }
			}
            // Every slot, placeholders and failed ones included, goes through
            // EAT_Converter.CheckResult before the list is returned.
            foreach (var PatsParametricData in MyParamData)
            {
                EAT_Converter.CheckResult(PatsParametricData);
			}
			return MyParamData;
		}




		#region Методы обращения к хранилищу (ЕАТ время)

		/// <summary>
		/// Метод который получает данные из ЕУ и сохраняет в кеш
		/// </summary>
		/// <param name="ParamDataResults"></param>
		public static List<ParamDataResult> AddParamDataToCache(List<ParamDataResult> ParamDataResults)
        {
			// Only nonzero ids not yet in the ZENDARIA cache are requested; a duplicated id is
			// requested once per occurrence.
			var DataKeys = new List<ulong>();
			if (ParamDataResults != null)
            {
				foreach (var PDR in ParamDataResults)
				{
					if (!CacheManager.CheckTabsInCacheZENDARIA(PDR.IdParam))
					{
						if (PDR.IdParam != 0)
							DataKeys.Add(PDR.IdParam);
					}
				}
			}
			// The request is sent even when DataKeys is empty.
			var response = DP.GetValueAsync(new RequestApiGetValue()
			{
				LongIds = DataKeys
			});
			response.Wait();
			if (response.Result != null && response.Result.Alert.Code == "200")
			{
				var IsEmptyTruth = false;
				// Reading the first element probes whether the result list has any entries; the
				// exception from an empty or null list sets IsEmptyTruth.
				try
				{
					var EmptyCheck = response.Result.Result[0];
				}
				catch
				{
					IsEmptyTruth = true;
				}
				if (!IsEmptyTruth)
				{
					var it = 0;
					foreach (var Temp in response.Result.Result)
					{
						// The answer at position it belongs to DataKeys[it], so the core must
						// answer in request order.
						var TabTemp = new TabItemsContainer()
						{
							mainKey = DataKeys[it],
						};
						// The container is filled, turned into a key and cache structure, and
						// stored under the EATField type even when the message is not "Ok".
						var ErrorMessage = AggregateValTabData(TabTemp, Temp);
						var (key, cach) = TabTemp.ToCacheStructure();

						CacheManager.TryAddValTabs(key, EATFieldCacheTypes.EATField.ToString(), cach);
						if (ErrorMessage != "Ok")
						{
							// The error message is copied to every result sharing that IdParam, so
							// duplicates all receive it.
							ParamDataResults.FindAll(x => x.IdParam == key).ForEach(x => x.StatusMessage = ErrorMessage);
						}
						it++;
					}

				}
			}
			return ParamDataResults;
        }

        public static List<ParamDataResult> TryAddParamDataToCache(List<ParamDataResult> ParamDataResults)
        {
			// Every id is requested here, zero and already cached ones included, so DataKeys lines
			// up with ParamDataResults and an error can be written by position below.
			var DataKeys = new List<ulong>();
			if (ParamDataResults != null)
			{
				foreach (var PDR in ParamDataResults)
				{
					DataKeys.Add(PDR.IdParam);
				}
			}
			var response = DP.GetValueAsync(new RequestApiGetValue()
			{
				LongIds = DataKeys
			});
			response.Wait();

			if (response.Result != null && response.Result.Alert.Code == "200")
			{
				var IsEmptyTruth = false;
				try
				{
					var EmptyCheck = response.Result.Result[0];
				}
				catch
				{
					IsEmptyTruth = true;
				}
				if (!IsEmptyTruth)
				{
					var it = 0;

					foreach (var Temp in response.Result.Result)
					{
						var TabTemp = new TabItemsContainer()
						{
							mainKey = DataKeys[it],
						};





						var ErrorMessage = AggregateValTabData(TabTemp, Temp);
						var (key, cach) = TabTemp.ToCacheStructure();

						CacheManager.TryAddValTabs(key, EATFieldCacheTypes.EATField.ToString(), cach);
						if (ErrorMessage != "Ok")
						{
							ParamDataResults[it].StatusMessage = ErrorMessage;
						}

						it++;
					}

				}
			}
			return ParamDataResults;
		}

		/// <summary>
		/// Получение данных с ядра или с базы данных и сохранение их в кеш
		/// </summary>
		[Obsolete("Мой метод устарел. Не используйте ево никогда!!!",false)]
        public static List<ParamDataResult> SecondStageCommon(List<ParamDataResult> ParamDataResults)
        {
            // Every id is sent, and each answer goes through the overload that writes to the
            // ZENDARIA cache; the input list is returned unchanged.
            var LongIds = new List<ulong>();

			/*заполнение списка ключей для получения валтаб из ЕАТФ*/
			if (ParamDataResults != null)
            {
                foreach (var PDR in ParamDataResults)
                {
					LongIds.Add(PDR.IdParam);
				}
            }
			/*запрос данных с ядра*/
			var response = DP.GetValueAsync(new RequestApiGetValue()
			{
				LongIds = LongIds
			});
			response.Wait();
            /*обработка данных пришедших с ядра*/
			if (response.Result != null && response.Result.Alert.Code=="200")
            {
                int it = 0;
                foreach (var Temp in response.Result.Result)
                {
                    AggregateValTabData(LongIds[it], Temp);
					it++;
                }
            }
            return ParamDataResults;
        }

        /// <summary>
        /// Loads tables for the given ids into the ZENDARIA cache; true means the core answered
        /// "200", not that any table was stored.
        /// </summary>
        internal static bool GetValtabDataFromCore(List<ulong> LongIds)
        {
            var Responded = false;
			var response = DP.GetValueAsync(new RequestApiGetValue()
			{
				LongIds = LongIds
			});
			response.Wait();
			/*обработка данных пришедших с ядра*/
			if (response.Result != null && response.Result.Alert.Code == "200")
			{
                Responded = true;
                int it = 0;
                foreach (var Temp in response.Result.Result)
                {
                    AggregateValTabData(LongIds[it], Temp);
					it++;
				}
			}
            return Responded;
		}






		#endregion

		#endregion

		/// <summary>
		/// этап выборки концептов , которые были распознаны как важные и извлечение искомых данных которые они несут по связанным отношениям
		/// </summary>
		/// <param name="MyParamDataResults">список данных Апи ядра, которые мы прочитали из базли данных ключа</param>
		/// <param name="CurrentSymptoms">текущие симптомы</param>
		public static Dictionary<ulong, ParamDataResult> FinalStage(List<ParamDataResult> MyParamDataResults, ConcurrentDictionary<ulong, Symptom> CurrentSymptoms)
		{
			// Results are keyed by IdParam; the first result with a given id wins and id 0 is left
			// out.
			var PatsParametricData = new Dictionary<ulong, ParamDataResult>();
			foreach(var Result in MyParamDataResults)
			{
				if(!PatsParametricData.ContainsKey(Result.IdParam) && Result.IdParam != 0)
				{
                    PatsParametricData.Add(Result.IdParam, Result);
                }
			}
			var PatsResultWayMap = new Dictionary<ulong, int>();
            foreach (var Param in PatsParametricData)
			{
				int Way = 0;
				// A way is worked out only for parameters that already have cached table units.
				var CachedTabs = CacheManager.TryGetTabsZENDARIA(Param.Key);
				if(CachedTabs != null && CachedTabs.Count>0)
                {
					// A norm row takes the single-row bounds check; otherwise every table row is
					// tried and a parameter whose rows all fail gets no entry.
					var Normal = CachedTabs.FindAll(x => x.Field == "norm");
					if (Normal.Count > 0)
                    {
                        Way = CheckNormalRow(Param.Key, PatsParametricData, Normal, true);
						PatsResultWayMap.Add(Param.Key, Way);
					}
                    else
                    {
						// Only the first tuple element is used; it is the result of the matching
						// row with the fewest conditions.
						var bucket =  CheckAllConditionsInRow(PatsParametricData, CachedTabs, CurrentSymptoms,true);
						
                        if (bucket.Item1.HasValue)
						{
							PatsResultWayMap.Add(Param.Key, bucket.Item1.Value);
                        }
						
					}
					
				}
			}
			if (PatsResultWayMap.Count > 0)
            {
				var betweenPairs = new List<BetweenPairs>();
				foreach (var Way in PatsResultWayMap)
				{
					// Each parameter records its way in StatusResuilt before pairs are built.
					if(PatsParametricData.ContainsKey(Way.Key))
						PatsParametricData[Way.Key].StatusResuilt = Way.Value;
					// Way -1 pairs the parameter with every Decrement constant and way 1 with
					// every Increment constant; ways 0 and -2 add no pairs. A key at -1 with three
					// Decrement entries yields three pairs.
					switch (Way.Value)
					{
						case -1:
							foreach (var item in PairsConsts.Decrement)
							{
								betweenPairs.Add(new BetweenPairs() { 
									IdA = Way.Key.ToString(),
									IdB=item.ToString(),
								});
							}
							break;
						case 1:
							foreach (var item in PairsConsts.Increment)
							{
								betweenPairs.Add(new BetweenPairs()
								{
									IdA = Way.Key.ToString(),
									IdB = item.ToString(),
								});
							}
							break;
					}
				}

                // Graph search is limited to libraries 44 and 25.
                var BetweenPairsPs = new RequestApiGetGraphsBetween()
                {
                    Couples = betweenPairs,
                    Libs = new List<ushort>()
                {
					44,
					25
				}
                };

                // This call is made even when no pair was built, for example when every way is 0.
                var PatsResult = DP.GetGraphsBetweenAsync(BetweenPairsPs);
                PatsResult.Wait();
                var Check = PatsResult.Result;

                // For each returned link, whichever end is a known parameter gets the link id as
                // IdResult and the other end as IdChange, plus the link name when Names has it; a
                // later link for the same parameter overwrites an earlier one.
                foreach (var res in Check.Graph)
                {
                    if(PatsParametricData.ContainsKey(res.IdA))
                    {
						PatsParametricData[res.IdA].IdResult = res.Id;
						PatsParametricData[res.IdA].IdChange = res.IdB;
                        if (Check.Names.ContainsKey(res.Id))
                        {
							PatsParametricData[res.IdA].NameResult = Check.Names[res.Id];
                        }
						
					}
                    if (PatsParametricData.ContainsKey(res.IdB))
                    {
						PatsParametricData[res.IdB].IdResult = res.Id;
						PatsParametricData[res.IdB].IdChange = res.IdA;
						if (Check.Names.ContainsKey(res.Id))
						{
							PatsParametricData[res.IdB].NameResult = Check.Names[res.Id];
						}
					}
				}
            }
            return PatsParametricData;
        }
		#region Старый вариант классификации
		/// <summary>
		/// Проверка выходит ли за нормы стандартный (нормальный) показатель валтаба
		/// </summary>
		/// <param name="mainkey"> ключ проверяемого параметра</param>
		/// <param name="PDD"> таблица диктовар - перммтры пассивного симптома</param>
		/// <param name="ListFromTable"> Строки из параметра норм валтаба </param>
		/// <param name="ТутЕщеневсёИлиМетодУжеНаписан"> временная переменная пока учишась редактировать результаты проверки. </param>
		/// <returns>Возвращает состояние в котрый попадает данный клиент</returns>
		public static int CheckNormalRow(ulong mainkey, Dictionary<ulong, ParamDataResult> PDD, List<CacheTabUnit> ListFromTable, bool ТутЕщеневсёИлиМетодУжеНаписан)
		{
			// Only a table with exactly one norm row is checked; with zero or several rows the
			// result stays -2.
			PDD.TryGetValue(mainkey, out ParamDataResult PatsVal);
			int PatsResWay = -2;

			if (ListFromTable.Count == 1)
			{
				var summaryRow = ListFromTable[0];
				PatsResWay = CheckOnecondition(summaryRow, PatsVal);
			}
			return PatsResWay;
		}


		#endregion


		/// <summary>
		/// обеспечивает проверку одного из условий строки таблицы валт аб
		/// </summary>
		/// <param name="V"> условие в виде словарика входов</param>
		/// <param name="PatsVal"> значения нужные для проверки условий</param>
		/// <returns>Результат содержащий параметрическое соответствие условию</returns>
		public static int CheckOnecondition(CacheTabUnit V, ParamDataResult PatsVal)
		{
			// Returns -1 below LowBound, 0 within, 1 above HiBound, and -2 when the row has no
			// bounds. With bounds 3.5 and 5.0, value 3 gives -1, 4.2 gives 0 and 6 gives 1; with
			// only HiBound 5.0, value 6 gives 1 and 4 gives 0.
			if (V.LowBound != null)
			{
				if (PatsVal.Value >= V.LowBound)
				{
					if (V.HiBound == null)
					{
						return 0;
					}

					if (PatsVal.Value <= V.HiBound)
					{
						return 0;
					}

					return 1;
				}

				return -1;
			}
			else
			{
				if (V.HiBound != null)
				{
					if (PatsVal.Value <= V.HiBound)
					{
						return 0;
					}

					return 1;
				}

				return -2;
			}
		}

		/// <summary>
		/// Метод проверяет все строки всех таблиц на выполнение всех условий, строит статистику ресурсных условий(сумма), находит результат с минимальным числом условий
		/// </summary>
		/// <param name="ParamDataStore">Значения реального общего вектора параметров веростнего состояния клиента</param>
		/// <param name="TC"> Всё содержимое таблиц и аннотаций к ним</param>
		/// <param name="PatsOtherSymptoms"> Список всевозможных классов симптомов</param>
		/// <returns>Результат содержащий параметрическое соответствие </returns>
		public static (int?, ulong?) CheckAllConditionsInRow(Dictionary<ulong, ParamDataResult> ParamDataStore, List<CacheTabUnit> TC, ConcurrentDictionary<ulong, Symptom> PatsOtherSymptoms, bool StrictMode)
		{
			// A row passes only when each of its conditions checks to 0; a condition key found
			// neither among parameters nor among symptoms fails the row.
			int[] ps = new int[TC.Count];
			int?[] pr = new int?[TC.Count];
			List<(int, bool, int, int?)> CondAndMinusRes = new List<(int, bool, int, int?)>();
			var PatsI = 0;
			foreach (var Row in TC)
			{
				var FalCond = false;
				int KolCond = 0;
				foreach (var Cond in Row.Conditions)
				{
					int? PatsResWay = null;

					
					if (ParamDataStore.ContainsKey(Cond.Key) || PatsOtherSymptoms.ContainsKey(Cond.Key))
					{
						// Parameters are checked with their value, unit and id; a symptom is
						// checked by its id alone, then, if that gives null, by each detail id and
						// each parametric detail until one gives 0.
						if(ParamDataStore.ContainsKey(Cond.Key))
						PatsResWay = Cond.Value.Check(ParamDataStore[Cond.Key].Value, ParamDataStore[Cond.Key].IdUnit, ParamDataStore[Cond.Key].IdParam);
						else if (PatsOtherSymptoms.ContainsKey(Cond.Key))
						{
							PatsResWay = Cond.Value.Check(null, null, PatsOtherSymptoms[Cond.Key].Id);
							if (PatsResWay == null)
							{
								foreach(var Detail in  PatsOtherSymptoms[Cond.Key].Details)
								{
									var PatsResWay2 = Cond.Value.Check(null, null, Detail);
									if (PatsResWay2 == 0)
									{
										PatsResWay = PatsResWay2;
										break;
									}
								}

								foreach(var PatParamD in PatsOtherSymptoms[Cond.Key].ParametricDetails)
								{
									var PatsResWay2 = Cond.Value.Check(PatParamD.Value, PatParamD.Unit, PatParamD.Id);
									if (PatsResWay2 == 0)
									{
										PatsResWay = PatsResWay2;
										break;
									}
								}
							}

						}
					    
						

						KolCond++;
					}
					else
					{
						FalCond = true;
					}

					

					// A null result counts as a failure just like -1 or 1.
					if (PatsResWay != 0)
					{
						FalCond = true;
					}
				}
				int? PatsResWay1 = null;
				// After its conditions pass, the row's own bounds are checked against the
				// parameter with the row's id, which must be present.
				if (!FalCond && ParamDataStore.ContainsKey(Row.Id))
				{
					PatsResWay1 = Row.Check(ParamDataStore[Row.Id].Value, ParamDataStore[Row.Id].IdUnit, ParamDataStore[Row.Id].IdParam);
					
				}

				ps[PatsI]= KolCond;
				pr[PatsI] = PatsResWay1;
				if (!FalCond && PatsResWay1 != null)
				{
					// Candidate tuples hold condition count, pass flag, row index and the row's
					// own result.
					CondAndMinusRes.Add((Row.Conditions.Count, !FalCond, PatsI, PatsResWay1));
				}



				PatsI++;
			}
			
			if (CondAndMinusRes != null && CondAndMinusRes.Count > 0)
			{

				// The candidate with the fewest conditions wins and OrderBy keeps ties in row
				// order: rows passing with 2 and 1 conditions return the 1-condition row's result.
				// The second element is always null.
				return (CondAndMinusRes.OrderBy(x => x.Item1).ToList()[0].Item4, null);
			}
			else
			{
				return (null,null);
			}

		}

		/// <summary>
		/// метод будет проверять условия одной таблички и вернёт полное вхождение, подсчитает вхождения
		/// </summary>
		public static (int, bool) CheckConditionGroup(Dictionary<ulong, ParamDataResult> PDD, List<CacheTabUnit> TC)
		{
			// Sums the absolute result of every condition, so -10 for an unchecked one adds 10:
			// results 0, -1 and -10 give (11, false). The flag stays true only if every condition
			// returned 0; an empty table gives (0, true).
			bool ФлагПерваяКолонкаЕсть = true;
			int СчётчикНесовпадений = 0;

			foreach (var Row in TC)
			{
				foreach (var SV in Row.Conditions)
				{
					int checkCondition = CheckCondition(SV.Value, PDD);
					if (checkCondition != 0)
					{
						ФлагПерваяКолонкаЕсть = false;
					}

					СчётчикНесовпадений += Math.Abs(checkCondition);
				}
			}

			return (СчётчикНесовпадений, ФлагПерваяКолонкаЕсть);
		}

		/// <summary>
		/// Same scoring as the list overload, limited to one row's conditions.
		/// </summary>
		public static (int, bool) CheckConditionGroup(Dictionary<ulong, ParamDataResult> PDD, CacheTabUnit V)
		{
			bool ФлагПерваяКолонкаЕсть = true;
			int СчётчикНесовпадений = 0;
			
				foreach (var SV in V.Conditions)
				{
					int checkCondition = CheckCondition(SV.Value, PDD);
					if (checkCondition != 0)
					{
						ФлагПерваяКолонкаЕсть = false;
					}

					СчётчикНесовпадений += Math.Abs(checkCondition);
				}
			

			return (СчётчикНесовпадений, ФлагПерваяКолонкаЕсть);
		}

		/// <summary>
		/// Проверка краевых (ключевых) значений отношений в таблице
		/// </summary>
		/// <param name="V">Строка таблицы норм</param>
		/// <param name="PDD">Параметрические данные</param>
		/// <returns>-1 - если ниже норм, 1 - если выше норм, 0 - если в нормат, -10 - не могу проверить (тот параметр не является параметрическим или не соответствует экземпляру данных в ключе)</returns>
		public static int CheckCTabBody(CacheTabUnit V, Dictionary<ulong, ParamDataResult> PDD)
        {

			// Rows whose unit is null keep bounds 0 and compare against unit 0, so only a
			// parameter whose IdUnit is also 0 gets a bounds check.
			if(PDD.TryGetValue(V.Id, out var PatsValue))
            {
				var PatsUnit = PatsValue.IdUnit;
				var PatsVal = PatsValue.Value;
				ulong PatsUnit2 = 0;
				double? Lb = 0;
				double? Hb = 0;
				if (V.Unit != null)
				{
					PatsUnit2 = V.Unit.Value;
					Lb = V.LowBound;
					Hb = V.HiBound;
				}

				// Below is tested before above, and "within" needs a LowBound, so a row with only
				// HiBound and a value under it falls through to the concept check.
				if ((V.Field == "norm" || V.Field == "reference") && PatsUnit == PatsUnit2)
				{
					if (Lb != null && PatsVal < Lb)
					{
						return -1;
					}

					if (Hb != null && PatsVal > Hb)
					{
						return 1;
					}

					if (Lb != null && PatsVal >= Lb && (Hb == null || PatsVal <= Hb))
					{
						return 0;
					}
				}


				// A concept row found in the data counts as matched when the bounds check gave no
				// answer.
				if (V.Type == "concept")
				{
					return 0;
				}
			}
			return -10;
			
		}

		/// <summary>
		/// этап проверки ячейки таблицы значений на выполнение условия по ключу
		/// </summary>
		/// <param name="VV"> строка таблицы содержащая в себе значения типов для данного параметра</param>
		/// <param name="PDD">Параметрический вектор симптоматики сформированный из интрпретированого семантического значения</param>
		/// <returns>результат проверки</returns>
		public static int CheckCondition(UnitsBounds VV, Dictionary<ulong, ParamDataResult> PDD)
		{

			// Only a parametric bound with the parameter's exact unit is checked; 0 needs both
			// bounds set, so a one-sided bound with the value on its allowed side gives -10.
			if (PDD.TryGetValue(VV.Id, out var PatsValue) && VV.IsParametric)
			{
				if (PatsValue.IdUnit == VV.Unit )
				{
					if (VV.LowBound != null && PatsValue.Value < VV.LowBound)
					{
						return -1;
					}

					if (VV.HiBound != null && PatsValue.Value > VV.HiBound)
					{
						return 1;
					}

					if (VV.LowBound != null && VV.HiBound != null && PatsValue.Value >= VV.LowBound && PatsValue.Value <= VV.HiBound)
					{
						return 0;
					}
				}

				
			}
			return -10;

		}

		/// <summary>
		/// Добавляет значения в агрегатор на создание котика валтаба для кеширования в сеансе, выделяет оси для создания данных для чтения.
		/// </summary>
		public static string AggregateValTabData(TabItemsContainer Aggregator, List<FieldsValue> ValuesList)
		{
			// Handles three shapes: a single norm row of type range or less is stored as kind 1; a
			// table of at least two rows without norm is split into headers and kind 2 cells;
			// anything else stores nothing and returns "Ok".
			if (ValuesList != null)
			{
				List<FieldsValue> DefNorm = ValuesList.FindAll(x =>x.Field == "norm");
				if (ValuesList.Count > 0 && DefNorm.Count == 1)
				{
					

					if(DefNorm[0].Field == "norm" && DefNorm[0].Type == "range")
					Aggregator.AddItem(DefNorm[0].Column, 1, DefNorm[0]);
					if(DefNorm[0].Field == "norm" && DefNorm[0].Type == "less")
					Aggregator.AddItem(DefNorm[0].Column, 1, DefNorm[0]);
				}
				else if (ValuesList.Count > 1 && DefNorm.Count == 0)
				{
					int mainColumn = (-1);

					/*// для отбора колонок ед измерения и типов строк*/
					var DefTableHeaders = ValuesList.FindAll(x => x.Type == "header");
					// The unit column is the header whose Lib1 and Id1 equal the fixed pair;
					// mainColumn is set only when exactly one such header exists.
					var DefTableHeaderAboutUnit = DefTableHeaders.FindAll(x => x.Lib1 == 912 &&
					x.Id1 == 141);
					
					Dictionary<int, ulong> ColumnsHeaderGlobUid = new Dictionary<int, ulong>();
                    if (DefTableHeaderAboutUnit != null && DefTableHeaderAboutUnit.Count == 1)
                    {
						mainColumn = DefTableHeaderAboutUnit[0].Column;
						
						// ColumnsData receives the same dictionary object, so the headers added in
						// the loop below are visible through the container.
						Aggregator.mainColumn = mainColumn;
						Aggregator.ColumnsData = ColumnsHeaderGlobUid;

					}
					foreach (var Header in DefTableHeaders)
					{
						if (!(Header.Lib1 == 912 &&
							Header.Id1 == 141))
						{
							// Each header column maps to Id1 * 10000 + Lib1, so Id1 7 in library
							// 44 maps to 70044; the unit column maps to 0, and TryAdd keeps the
							// first header of a column.
							ColumnsHeaderGlobUid.TryAdd(Header.Column, (ulong)(Header.Id1 * 10000 + Header.Lib1));
						}
						else
						{
							ColumnsHeaderGlobUid.TryAdd(Header.Column, 0);
						}
					}

					

					if (ColumnsHeaderGlobUid.Count() > 0)
					{
						foreach (var Cell in ValuesList)
						{
							// Headers were picked by Type but cells are tested by Field, so a cell
							// whose Field is "header" ends the method with an error, leaving the
							// container partly filled.
							if (Cell.Field != "header")
							{
								if (Cell.Column != mainColumn)
								{
									// A data cell whose column has no header makes this indexer
									// throw KeyNotFoundException.
									var globUid = ColumnsHeaderGlobUid[Cell.Column];

									Aggregator.AddItem(Cell.Column, 2, Cell);
								}
								else
								{
									Aggregator.AddItem(Cell.Column, 2, Cell);
								}

							}
							else
							{
								return "unbeliveous mistake";
							}
						}
					}
                    else
                    {
						return "incorrect valtab data from CoreStorage";
                    }
					
					


				}

			}
			return "Ok";
		}


		/// <summary>
		/// Добавляет значения в агрегатор на создание котика валтаба для кеширования в сеансе, выделяет оси для создания данных для чтения.
		/// Новый метод что бы не было пересечение с готовым кодом
		/// </summary>
		public static void AggregateValTabData(ulong id, List<FieldsValue> ValuesList)
		{
			// This overload builds its own container and writes to the ZENDARIA cache, which is what
			// TryGetTabsZENDARIA and FinalStage read.
			List<FieldsValue> DefNorm = ValuesList?.FindAll(x => x.Field == "norm");
			// The first scale row, when its type is range, is stored below alongside whatever the
			// norm or table branch added.
			List<FieldsValue> DefScale = ValuesList?.FindAll(x => x.Field == "scale");
			TabItemsContainer Aggregator = new TabItemsContainer()
			{
				mainKey = id
			};
			// A table branch needs at least two rows and no norm; headers here must have Field
			// "table" and Type "header", and a single header becomes the main column.
			if (ValuesList?.Count > 1 && DefNorm.Count == 0)
			{
				int mainColumn = (-1);

				/*// для отбора колонок ед измерения и типов строк*/
				var DefTableHeaders = ValuesList.FindAll(x => x.Field == "table" && x.Type == "header");

				Dictionary<int, Dictionary<int, (ulong, int, double, double, ulong)>> setTabData = new Dictionary<int, Dictionary<int, (ulong,int,double, double, ulong)>>();
				Dictionary<int, ulong> ColumnsHeaderGlobUid = new Dictionary<int, ulong>();


				if (DefTableHeaders != null && DefTableHeaders.Count == 1)
				{
					mainColumn = DefTableHeaders[0].Column;

					Aggregator.mainColumn = mainColumn;
					Aggregator.ColumnsData = ColumnsHeaderGlobUid;

				}
				foreach (var Header in DefTableHeaders)
				{
					if (!(Header.Lib1 == 912 &&
						Header.Id1 == 141))
					{
						ColumnsHeaderGlobUid.TryAdd(Header.Column, (ulong)(Header.Id1 * 10000 + Header.Lib1));
					}
					else
					{
						ColumnsHeaderGlobUid.TryAdd(Header.Column, 0);
					}
				}

				foreach (var Cell in ValuesList)
				{
					if (Cell.Field != "header" && !setTabData.ContainsKey((int)Cell.Row) )
					{
						// Only range cells are stored, as kind 2; concept, header and cells of any
						// other type are passed over.
						switch (Cell.Type)
						{
							case "range":
								if (Cell.Column != mainColumn)
								{
									// As in the other overload, a range cell outside the main
									// column needs a header for its column or the indexer throws.
									var globUid = ColumnsHeaderGlobUid[Cell.Column];

									Aggregator.AddItem(Cell.Column, 2, Cell);
								}
								else
								{
									Aggregator.AddItem(Cell.Column, 2, Cell);
								}
								break;
							case "concept":
								continue;
							case "header":
								continue;

						}
					}
				}


			}
			else if (ValuesList != null && ValuesList.Count > 0 && DefNorm != null && DefNorm.Count == 1
				&& DefNorm[0].Field == "norm" && DefNorm[0].Type == "range")
			{
				Aggregator.AddItem(DefNorm[0].Column, 1, DefNorm[0]);
			}
			if (DefScale != null && DefScale.Count > 0
				&& DefScale[0].Field == "scale" && DefScale[0].Type == "range")
			{
				Aggregator.AddItem(DefScale[0].Column, 1, DefScale[0]);
			}
			List<CacheTabUnit> ConverterMap = new List<CacheTabUnit>();
			// Container units are copied into a list and cached even when empty;
			// CheckParametricData treats an empty list as no table.
			foreach (var Item in Aggregator.CacheItems)
			{
				ConverterMap.Add(Item.Value);
			}

			CacheManager.TryAddValTabsZENDARIA(id, ConverterMap);

		}

		/// <summary>
		/// Детектор наличия типов ключевых точек (режимов нагружения степени тренировки) в строке
		/// </summary>
		public static (double? LowBound, double? HiBound, string Mode) CheckBounds(CacheTabUnit CTU)
        {
			(double? LowBound, double? HiBound, string Mode) result = default;
			// Bounds are copied from the unit as they are, so a missing side stays null.
			result.LowBound = CTU.LowBound;
			result.HiBound = CTU.HiBound;
			result.Mode = "";
            switch (CTU.Type)
            {
				case "1":
					result.Mode = "";
					break;
				case "2":
					result.Mode = "";
					break;
				case "3":
					result.Mode = "";
					break;
			}
			
			return result;
		}

		/// <summary>
		/// Метод которые проверят данные параметрика на то,
		/// что он является параметриком, имеет ли он в себе ТАБЛИЦУ и шкалу (норму в случае необходимости,
		/// и есть ли в нём режимы нагрузок (тelse - значения))
		/// </summary>
		/// <param name="id">проверяемый Глоб Уид</param>
		public static (bool, bool, string, ulong?, (double? LowBound, double? HiBound, string Mode) bounds) 
			CheckParametricData(ulong id)
        {
			var IsParam = false;
			var IsValtabInDb = false;
			string MyMessage = null;
			ulong? unit = 0;
			(double? LowBound, double? HiBound, string Mode) Bounds = (null, null, null);
			

			// Only ids whose library part is 44 count as parametric: 5120044 % 10000 is 44.
			if (id % 10_000 == 44)
            {
                IsParam = true;
                var tabCS = CacheManager.TryGetTabsZENDARIA(id);

				// On a cache miss the core is asked once and the cache is read again only if the
				// core answered "200".
				if(tabCS == null)
                {
					if(GetValtabDataFromCore(new List<ulong>() { id }))
                    {
						tabCS = CacheManager.TryGetTabsZENDARIA(id);
					}
                }
				
				
					

				if (tabCS != null && tabCS.Count > 0)
                {
                    IsValtabInDb = true;
                    var scale = tabCS.FindAll(x => x.Field == "scale");
                    // A scale row is preferred and gives unit and bounds; without one a norm row
                    // gives only the unit.
                    if (scale != null && scale.Count > 0)
					{
                        unit = scale[0].Unit;
						MyMessage = "";
						Bounds= CheckBounds(scale[0]);
					}
                    else
                    {

                        IsValtabInDb = true;

                        var norm = tabCS.FindAll(x => x.Field == "norm");
                        if (norm.Count > 0)
					    {
							unit = norm[0].Unit;
							MyMessage = "";
						}
					}
                   
                }
                    
                
            }
			// Message stays null when no scale or norm row was found and is "" when one was; unit
			// defaults to 0 and bounds to nulls.
			return (IsParam, IsValtabInDb, MyMessage, unit, Bounds);
        }
	}
}
